/*
 * Wraps the Unity Monetization "video" placement: IsLoaded asks the SDK on every read, and
 * ShowInterstitialAd shows the placement only when it is ready and otherwise does nothing.
 */
using UnityEngine;
using UnityEngine.Monetization;

namespace MyMonetization.Core
{
    public class UnityInterstitial
    {
        public bool IsLoaded
        {
            get
            {
                if (Monetization.IsReady("video"))
                    return true;
                else
                    return false;
            }
        }
        public UnityInterstitial()
        {

        }
        public void ShowInterstitialAd()
        {
            if (IsLoaded)
            {
                ShowAdPlacementContent ad = Monetization.GetPlacementContent("video") as ShowAdPlacementContent;
                ad.Show();
            }
        }
    }
}
