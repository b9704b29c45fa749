using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The upgrade screen. It shows the weapon stored in SELECTEDWEAPONFORUPGRADE, which the callers
/// store before they enable this panel, with its four stored stat levels.
/// </summary>
public class WeaponUpgradeManager : MonoBehaviour
{
    public Text weaponNameText;
    public Text damageLevelText;
    public Text burstLevelText;
    public Text bulletsLevelText;
    public Text rangeLevelText;

    void OnEnable()
    {
        string weaponName = PlayerPrefs.GetString("SELECTEDWEAPONFORUPGRADE");

        weaponNameText.text = weaponName;
        damageLevelText.text = PlayerPrefs.GetInt(weaponName + "DAMAGELEVEL").ToString();
        burstLevelText.text = PlayerPrefs.GetInt(weaponName + "BURSTLEVEL").ToString();
        bulletsLevelText.text = PlayerPrefs.GetInt(weaponName + "BULLETSLEVEL").ToString();
        rangeLevelText.text = PlayerPrefs.GetInt(weaponName + "RANGELEVEL").ToString();
    }
}
