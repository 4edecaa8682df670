/*
 * Shows the Unity Monetization "rewardedVideo" placement and reports through a bool callback
 * whether it was finished. The callback is stored on each show and called from the SDK's finish
 * callback, so a later show replaces it.
 */
using System;
using UnityEngine;
using UnityEngine.Monetization;

namespace MyMonetization.Core
{
    public class UnityRewardVideo
    {
        Action<bool> Success;
        bool _success;
        public bool IsLoaded
        {
            get
            {
                if (Monetization.IsReady("rewardedVideo"))
                    return true;
                else
                    return false;
            }
        }
        public UnityRewardVideo()
        {

        }
        public void ShowRewardVideoAd(Action<bool> success)
        {
            Success = success;
            // When the placement is not ready, nothing is shown and the stored callback is not
            // called.
            if (IsLoaded)
            {
                ShowAdPlacementContent ad = Monetization.GetPlacementContent("rewardedVideo") as ShowAdPlacementContent;

                ShowAdCallbacks options = new ShowAdCallbacks();
                options.finishCallback = HandleShowResult;
                ad.Show(options);
            }
        }
        void HandleShowResult(ShowResult result)
        {
            // Only ShowResult.Finished counts as success; Skipped and Failed both report false.
            _success = false;
            switch (result)
            {
                case ShowResult.Finished:
                    _success = true;
                    break;
                case ShowResult.Skipped:
                    break;
                case ShowResult.Failed:
                    break;
            }
            Success?.Invoke(_success);
        }
    }
}
