/*
 * Chooses between the Unity and Audience Network reward videos for each show request, using the
 * same alternation as the interstitial rotator. The network named by whichFirstAdShow is tried
 * first and the other is the fallback. The caller's callback is passed only to the network that
 * actually shows, and the preference flips after every call.
 */
using System;
using UnityEngine;

namespace MyMonetization.Core
{
    public class RewardVideoAds
    {
        UnityRewardVideo unityRewardVideo;
        AudienceNetworkRewardVideo fbRewardVideo;
        /// <summary>
        /// Starting with Audience Network, first choices alternate Audience Network, Unity,
        /// Audience Network, and so on.
        /// </summary>
        MonetizationNetwork whichFirstAdShow = MonetizationNetwork.AudienceNetwork;
        public RewardVideoAds(GameObject regGameObj)
        {
            unityRewardVideo = new UnityRewardVideo();
            fbRewardVideo = new AudienceNetworkRewardVideo(regGameObj);
        }

        /// <summary>
        /// If neither network is ready, no wrapper receives the callback, so it is never called for
        /// this request.
        /// </summary>
        public void ShowRewardVideoAd(Action<bool> success)
        {
            switch (whichFirstAdShow)
            {
                case MonetizationNetwork.UnityMonetization:
                    ShowFirstUnityRewardVideo(success);
                    break;
                case MonetizationNetwork.AudienceNetwork:
                    ShowFirstAudienceNetworkRewardVideo(success);
                    break;
            }
            // Flips even when no video was shown, so the order advances per request.
            ChangeWhichFirstAdShow();
        }

        public bool IsRewardVideoLoaded()
        {
            if (AdsCoreData.IsAdsShow)
            {
                if (unityRewardVideo != null)
                {
                    if (fbRewardVideo != null)
                    {
                        // Unity is checked first; Audience Network's getter, which re-requests
                        // when nothing is loaded, is reached only when Unity is not ready.
                        if (unityRewardVideo.IsLoaded || fbRewardVideo.IsLoaded)
                            return true;
                        else
                            return false;
                    }
                }
            }
            return false;
        }

        void ShowFirstUnityRewardVideo(Action<bool> success)
        {
            if (unityRewardVideo != null && unityRewardVideo.IsLoaded)
            {
                unityRewardVideo.ShowRewardVideoAd(success);
            }
            else
            {
                if (fbRewardVideo != null && fbRewardVideo.IsLoaded)
                {
                    fbRewardVideo.ShowRewardVideoAd(success);
                }
            }
        }
        void ShowFirstAudienceNetworkRewardVideo(Action<bool> success)
        {
            if (fbRewardVideo != null && fbRewardVideo.IsLoaded)
            {
                fbRewardVideo.ShowRewardVideoAd(success);
            }
            else
            {
                if (unityRewardVideo != null && unityRewardVideo.IsLoaded)
                {
                    unityRewardVideo.ShowRewardVideoAd(success);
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
