using UnityEngine;

namespace OBTAVEL.ADS.Core.Mediation {
    /// <summary>
    /// AppLovin plugin event listener behavior for Unity.
    /// Add this component to a GameObject to receive AppLovin SDK events.
    /// </summary>
    [AddComponentMenu("")]
    public class AppLovinEventListener : MonoBehaviour {

        public AppLovinEventListener() { }

        public void onAppLovinEventReceived(string ev) {
            Debug.Log("[AppLovinUnity] Event Received: " + ev);

            // The zone ID is the text after the last '|'. For an event with no '|', this gives the
            // whole string. For an event that ends in '|', it gives an empty zone.
            int zoneStart = ev.LastIndexOf('|') + 1;
            string zoneID = (zoneStart > ev.Length) ? string.Empty : ev.Substring(zoneStart);

            // Checked as substrings in this order, so an event is sent to the first branch whose
            // keyword it contains.
            if (ev.Contains("DISPLAYED")) {
                AppLovinProvider.OnAdShown(zoneID);

            } else if (ev.Contains("HIDDEN")) {
                AppLovinProvider.OnAdClosed(zoneID);

            } else if (ev.Contains("LOAD")) {
                bool isAd = !ev.Contains("FAIL");
                AppLovinProvider.OnAdReadyChanged(zoneID, isAd);

            } else if (ev.Contains("APPROVED")) {
                // A rewarded video was successfully displayed and the user should be granted their reward.
                AppLovinProvider.OnAdCompleted(zoneID);

            } else if (ev.Contains("CLICKED")) {
                AppLovinProvider.OnAdClicked(zoneID);

            } else if (ev.Contains("DISPLAYFAILED")) {
                // An ad was shown via AppLovin.ShowInterstitial() or AppLovin.ShowRewardedInterstitial() but an error occurred displaying the ad
                AppLovinProvider.OnAdClosed(zoneID);   // Fake call for dispose agent, nessesary for correct work of show/hide feature

            }
        }
    }
}
