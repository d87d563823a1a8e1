/*
 * Starts the Heyzap SDK and its mediation test suite on wake, fetches an incentivized ad at Start
 * and registers a listener for its display states; showRewardedAd plays the ad only when one is
 * available.
 */
using UnityEngine;
using UnityEngine.UI;
using Heyzap;

public class RewardedVideoScript : MonoBehaviour
{
        
        
        void Awake ()
        {
                HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", 1);
                HeyzapAds.ShowMediationTestSuite ();
        }
        
        // Use this for initialization
        void Start ()
        {
                HZIncentivizedAd.Fetch ();

                HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
						if (adState.Equals("incentivized_result_complete"))
										{}
						if (adState.Equals("incentivized_result_incomplete"))
										{
										}
						
				
                };

                HZIncentivizedAd.SetDisplayListener(listener);
        
        }

        public void showRewardedAd ()
        {
        
                // Show is only called when IsAvailable reports a loaded ad, so it relies on the
                // Fetch made in Start.
                if (HZIncentivizedAd.IsAvailable ()) {
                        HZIncentivizedAd.Show ();
                } else {
                }
                
        }
        
        // Update is called once per frame
        void Update ()
        {
                
        }

        static HZIncentivizedAd.AdDisplayListener ci;
}
