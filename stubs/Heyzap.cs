// Stand-in for the Heyzap ads plug-in: no ad network is reachable; a fetched ad is "shown" by telling the listener
// the states a finished incentivized ad goes through, each logged.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        internal static bool started;

        public static void Start(string publisherId, int options)
        {
            started = true;
            Debug.Log("Heyzap: started for " + publisherId);
        }

        public static void ShowMediationTestSuite() => Debug.Log("Heyzap: mediation test suite");
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;
        static bool available;

        public static void Fetch() => available = HeyzapAds.started;
        public static bool IsAvailable() => available;
        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;

        public static void Show()
        {
            if (!available)
                return;
            available = false;
            foreach (var state in new[] { "show", "incentivized_result_complete", "hide" })
            {
                Debug.Log("Heyzap: incentivized " + state);
                listener?.Invoke(state, "default");
            }
        }
    }
}
