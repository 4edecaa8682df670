/*
 * A persistent singleton that initializes Unity Monetization, builds the interstitial and
 * reward-video rotators, and exposes them through static members guarded by AdsCoreData.IsAdsShow.
 * Awake claims the instance and applies remote settings. Start initializes the SDK and only then
 * creates the ad objects, so static show calls before Start do nothing and the loaded checks
 * return false. It also sends per-level analytics events and flushes them on destroy.
 */
using MyMonetization.Core;
using System;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Monetization;

namespace MyMonetization
{
    public class MyMonetizationManager : MonoBehaviour
    {
        public static MyMonetizationManager Instance { get; private set; }

        public static bool RateFlag = true;
        public static int Priority = 3;
        #region MyAds
        static InterstitialAds interstitialAds;
        static RewardVideoAds rewardVideoAds;
        #endregion
        private void Awake()
        {
            CreateInstance();
        }
        void Start()
        {
            // The second argument turns test mode off. This call runs before CreateInstanceOfAds,
            // so the Unity wrappers query an initialized SDK.
            Monetization.Initialize("YOUR_UNITY_GAME_ID", false);
            CreateInstanceOfAds();
        }

        #region MyMonetization
        public static bool IsInterstitialLoaded
        {
            get
            {
                // False both before Start has built the rotator and whenever remote settings
                // switch ads off.
                if (interstitialAds ==null || !AdsCoreData.IsAdsShow)
                    return false;
                return interstitialAds.IsInterstitialLoaded();
            }
        }
        public static bool IsRewardVideoLoaded
        {
            get
            {
                if (rewardVideoAds == null || !AdsCoreData.IsAdsShow)
                    return false;
                return rewardVideoAds.IsRewardVideoLoaded();
            }
        }
        public static void ShowRewardVideoAd(Action<bool> success)
        {
            if (rewardVideoAds != null && AdsCoreData.IsAdsShow)
                rewardVideoAds.ShowRewardVideoAd(success);
        }
        public static void ShowInterstitialAd()
        {
            if (interstitialAds != null && AdsCoreData.IsAdsShow)
                interstitialAds.ShowInterstitialAd();
        }

        void CreateInstanceOfAds()
        {
            // This GameObject is the one the Audience Network ads register with, and the rotators
            // are static, so they outlive any single scene.
            interstitialAds = new InterstitialAds(this.gameObject);
            rewardVideoAds = new RewardVideoAds(this.gameObject);
        }
        #endregion

        void CreateInstance()
        {
            if (Instance == null)
            {
                Instance = this;
                // Kept across scene loads, so the registered GameObject stays alive when UIManager
                // reloads scene 0.
                DontDestroyOnLoad(this.gameObject);
            }
            else
            {
                // A second copy, for example from the scene loading again, is destroyed so only
                // the first one keeps running.
                Destroy(this.gameObject);
            }
            // This also runs for a copy that is being destroyed; its OnDestroy removes the handler
            // again.
            RemoteSettings.Updated += RemoteSettingsUpdated;
            // Applied once right away so cached or default values (ads on, both priorities 3) are
            // in place before any update event.
            RemoteSettingsUpdated();
        }
        void RemoteSettingsUpdated()
        {
            AdsCoreData.IsAdsShow = RemoteSettings.GetBool("IsAdsShow", true);
            AdsCoreData.AdsPriority = RemoteSettings.GetInt("AdsPriority", 3);
            AdsCoreData.RatePriority = RemoteSettings.GetInt("RatePriority", 3);
        }

        #region AppAnalytics
        public static void LevelCompleteEvent(int levelNum)
        {
            // The level number is part of the event name, so level 5 sends "LevelComplete 5" as a
            // separate event.
            Analytics.CustomEvent("LevelComplete " + levelNum.ToString());
        }
        public static void LevelSkipEvent(int levelNum)
        {
            Analytics.CustomEvent("LevelSkip " + levelNum.ToString());
        }
        private void OnDestroy()
        {
            Analytics.FlushEvents();
            RemoteSettings.Updated -= RemoteSettingsUpdated;
        }
        #endregion
    }
}
