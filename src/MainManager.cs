/*
 * Button handlers: one increments a local counter and shows an interstitial, one shows a reward
 * video and logs its result, and one asks for a rating.
 */
using MyMonetization;
using NativeReview;
using UnityEngine;

public class MainManager : MonoBehaviour
{
    int level = 0;
    public void InterstitialAdsBtn()
    {
        level++;
        MyMonetizationManager.ShowInterstitialAd();
    }

    public void RewardVidoAdsBtn()
    {
        MyMonetizationManager.ShowRewardVideoAd(success =>
        {
            Debug.LogError("Video Complete Watch: " + success);
        });
    }

    public void RateBtn()
    {
        NativeRateManager.RequestReview();
    }
}
