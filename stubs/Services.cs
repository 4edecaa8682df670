// Stand-ins for the outside services that the game calls: Unity Analytics, Unity Ads
// (Monetization), Audience Network, and the sky renderer's component. No ad is fetched; each shown
// ad is reported and watched to the end, unless an Audience Network video is set to be closed at
// once; the sky is not drawn.
using System;
using UnityEngine;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => Debug.Log("Analytics: event " + customEventName);
        public static void FlushEvents() => Debug.Log("Analytics: events flushed");
    }
}

namespace UnityEngine.Monetization
{
    public static class Monetization
    {
        internal static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("Unity Ads: initialized");
        }

        public static bool IsReady(string placementId) => initialized;
        public static PlacementContent GetPlacementContent(string placementId) => new ShowAdPlacementContent(placementId);
    }

    public class PlacementContent
    {
        public readonly string placementId;
        public PlacementContent(string placementId) => this.placementId = placementId;
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        public ShowAdPlacementContent(string placementId) : base(placementId)
        {
        }

        public void Show(ShowAdCallbacks callbacks = null)
        {
            Debug.Log("Unity Ads: shows " + placementId);
            callbacks?.finishCallback?.Invoke(ShowResult.Finished);
        }
    }

    public class ShowAdCallbacks
    {
        public Action<ShowResult> finishCallback;
    }

    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}

namespace AudienceNetwork
{
    /// <summary>
    /// Loads at once; a shown ad is closed at the end of the frame.
    /// </summary>
    public class InterstitialAd
    {
        readonly string placementId;
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick, interstitialAdDidClose, interstitialAdActivityDestroyed;
        public Action<string> InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId) => this.placementId = placementId;
        public void Register(GameObject gameObject) { }
        public void LoadAd() => InterstitialAdDidLoad?.Invoke();
        public void Dispose() { }

        public void Show()
        {
            Debug.Log("Audience Network: shows " + placementId);
            Engine.RunLater(() =>
            {
                InterstitialAdWillLogImpression?.Invoke();
                interstitialAdDidClose?.Invoke();
            });
        }
    }

    /// <summary>
    /// Loads at once; a shown video is watched to the end, unless ClosedAtOnce, and closed at the end
    /// of the frame.
    /// </summary>
    public class RewardedVideoAd
    {
        /// <summary>
        /// The viewer closes each video as soon as it starts.
        /// </summary>
        public static bool ClosedAtOnce;

        readonly string placementId;
        public Action RewardedVideoAdDidLoad, RewardedVideoAdWillLogImpression, RewardedVideoAdComplete, RewardedVideoAdDidClick, RewardedVideoAdDidClose, rewardedVideoAdActivityDestroyed;
        public Action<string> RewardedVideoAdDidFailWithError;

        public RewardedVideoAd(string placementId) => this.placementId = placementId;
        public void Register(GameObject gameObject) { }
        public void LoadAd() => RewardedVideoAdDidLoad?.Invoke();
        public void Dispose() { }

        public void Show()
        {
            Debug.Log("Audience Network: shows " + placementId);
            Engine.RunLater(() =>
            {
                RewardedVideoAdWillLogImpression?.Invoke();
                if (!ClosedAtOnce)
                    RewardedVideoAdComplete?.Invoke();
                RewardedVideoAdDidClose?.Invoke();
            });
        }
    }
}

namespace Imphenzia
{
    /// <summary>
    /// The sky renderer's component: holds the gradient and draws nothing.
    /// </summary>
    public class GradientSkyCamera : MonoBehaviour
    {
        public Gradient gradient;
    }
}
