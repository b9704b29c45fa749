// Stand-in for Unity Analytics (UnityEngine.Analytics), a service that is not rebuilt: an event is
// printed, not sent.
namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName)
        {
            Debug.Log("Analytics: " + customEventName);
        }
    }
}
