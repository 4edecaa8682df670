/*
 * Picks between the Unity and Audience Network interstitials for each show request.
 * whichFirstAdShow names the network that is tried first. If that network has no ad ready, the
 * other one is tried, and after every call the preference flips, whether or not anything was
 * shown. Both wrappers are built in the constructor, and only the Audience Network one needs the
 * GameObject to register with.
 */
using UnityEngine;

namespace MyMonetization.Core
{
    public class InterstitialAds
    {
        UnityInterstitial unityInterstitial;
        AudienceNetworkInterstitial FBInterstitial;
        /// <summary>
        /// Starting with Audience Network, the first-choice order of calls runs Audience Network,
        /// Unity, Audience Network, and so on.
        /// </summary>
        MonetizationNetwork whichFirstAdShow = MonetizationNetwork.AudienceNetwork;
        public InterstitialAds(GameObject regGameObj)
        {
            unityInterstitial = new UnityInterstitial();
            FBInterstitial = new AudienceNetworkInterstitial(regGameObj);
        }
        public void ShowInterstitialAd()
        {
            switch (whichFirstAdShow)
            {
                case MonetizationNetwork.UnityMonetization:
                    ShowFirstUnityInterstitial();
                    break;
                case MonetizationNetwork.AudienceNetwork:
                    ShowFirstFBInterstitial();
                    break;
            }
            // Flips even when neither network had an ad, so the order advances once per request,
            // not once per ad shown.
            ChangeWhichFirstAdShow();
        }

        public bool IsInterstitialLoaded()
        {
            // Returns false whenever ads are switched off, even if an ad is loaded.
            if (AdsCoreData.IsAdsShow)
            {
                if (unityInterstitial != null)
                {
                    if (FBInterstitial != null)
                    {
                        // Unity is checked first; because || short-circuits, the Audience Network
                        // getter, which starts a new request when nothing is loaded, runs only
                        // when Unity is not ready.
                        if (unityInterstitial.IsLoaded || FBInterstitial.IsLoaded)
                            return true;
                        else
                            return false;
                    }
                }
            }
            return false;
        }
        void ShowFirstUnityInterstitial()
        {
            if (unityInterstitial != null && unityInterstitial.IsLoaded)
            {
                unityInterstitial.ShowInterstitialAd();
            }
            else
            {
                if (FBInterstitial != null && FBInterstitial.IsLoaded)
                {
                    FBInterstitial.ShowInterstitialAd();
                }
            }
        }
        void ShowFirstFBInterstitial()
        {
            if (FBInterstitial != null && FBInterstitial.IsLoaded)
            {
                FBInterstitial.ShowInterstitialAd();
            }
            else
            {
                if (unityInterstitial != null && unityInterstitial.IsLoaded)
                {
                    unityInterstitial.ShowInterstitialAd();
                }
            }
        }
        void ChangeWhichFirstAdShow()
        {
            switch (whichFirstAdShow)
            {
                case MonetizationNetwork.UnityMonetization:
                    whichFirstAdShow = MonetizationNetwork.AudienceNetwork;
                    break;
                case MonetizationNetwork.AudienceNetwork:
                    whichFirstAdShow = MonetizationNetwork.UnityMonetization;
                    break;
            }
        }
    }
}
