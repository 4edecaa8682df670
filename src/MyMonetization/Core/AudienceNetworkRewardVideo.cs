/*
 * Keeps one Audience Network rewarded video loading and reports to a callback whether it was
 * watched to the end. ShowRewardVideoAd stores the caller's callback, the complete delegate marks
 * success, and the close delegate disposes the ad, calls the callback with that mark and starts
 * the next request. Each request resets the success mark and disposes the previous ad. Reading
 * IsLoaded while nothing is loaded also starts a new request.
 */
using System;
using AudienceNetwork;
using UnityEngine;
namespace MyMonetization.Core
{
    public class AudienceNetworkRewardVideo
    {
        RewardedVideoAd rewardedVideoAd;
        Action<bool> Success;
        private GameObject registeredGameObject;
        bool _success,_isLoaded, didClose;
        public bool IsLoaded
        {
            get
            {
                if (_isLoaded)
                    return true;
                else
                {
                    RequestRewardBasedVideo();
                    return false;
                }
            }
        }
        public AudienceNetworkRewardVideo(GameObject regGameObj)
        {
            registeredGameObject = regGameObj;
            RequestRewardBasedVideo();
        }
        public void ShowRewardVideoAd(Action<bool> success)
        {
            // Stored even when no ad is ready; in that case nothing is called here and a new
            // request starts instead.
            Success = success;
            if (_isLoaded)
            {
                rewardedVideoAd.Show();
                _isLoaded = false;
            }
            else
            {
                RequestRewardBasedVideo();
            }
        }

        void RequestRewardBasedVideo()
        {
            // Reset per request so a result from an earlier ad can't carry over to the next one.
            _success = false;
            DisposeRewardedVideo();
            this.rewardedVideoAd = new RewardedVideoAd("YOUR_AUDIENCE_NETWORK_REWARDED_PLACEMENT_ID");
            this.rewardedVideoAd.Register(registeredGameObject);
            // Set delegates to get notified on changes or when the user interacts with the ad.
            this.rewardedVideoAd.RewardedVideoAdDidLoad = () =>
            {
                _isLoaded = true;
                didClose = false;
            };
            this.rewardedVideoAd.RewardedVideoAdDidFailWithError = (string error) =>
            {
            };
            this.rewardedVideoAd.RewardedVideoAdComplete = () =>
            {
                _success = true;
            };
            this.rewardedVideoAd.RewardedVideoAdDidClick = () =>
            {
            };
            this.rewardedVideoAd.RewardedVideoAdDidClose = () =>
            {
                didClose = true;
                DisposeRewardedVideo();
                // Called after disposal but before the next request, because that request resets
                // _success; for example, complete then close reports true, and close without
                // complete reports false.
                Success?.Invoke(_success);
                RequestRewardBasedVideo();
            };
            this.rewardedVideoAd.rewardedVideoAdActivityDestroyed = () =>
            {
            };

            // Initiate the request to load the ad.
            this.rewardedVideoAd.LoadAd();
        }

        public void DisposeRewardedVideo()
        {
            if (rewardedVideoAd != null)
            {
                rewardedVideoAd.Dispose();
            }
            rewardedVideoAd = null;
        }
    }
}
