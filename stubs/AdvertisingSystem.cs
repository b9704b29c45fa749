// Stand-in for the ad SDK's AdvertisingSystem, which is not rebuilt: each call prints what it would
// show. The rewarded video completes at once and, as the platform's callback does, sends the message
// "VideoReward" to the scene object named MainMenuManager.
using UnityEngine;

public static class AdvertisingSystem
{
    public static void ADShowNative()
    {
        Debug.Log("Ad: native");
    }

    public static void ADShowCpVideoAd()
    {
        Debug.Log("Ad: interstitial video");
    }

    public static void ADShowMoreExciting()
    {
        Debug.Log("Ad: more games");
    }

    public static void YinSiZhengCe()
    {
        Debug.Log("Ad: privacy policy");
    }

    public static void ADShowAward()
    {
        Debug.Log("Ad: rewarded video, completed");
        GameObject.Find("MainMenuManager").SendMessage("VideoReward");
    }
}
