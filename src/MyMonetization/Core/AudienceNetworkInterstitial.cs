/*
 * Keeps one Audience Network interstitial loading in the background and shows it on demand. The
 * constructor starts a request, the load delegate marks the ad ready, showing clears that mark,
 * and the close delegate disposes the ad and requests the next one, so a fresh ad starts loading
 * after each close. Every request disposes the previous ad first, so at most one InterstitialAd is
 * held at a time.
 */
using AudienceNetwork;
using UnityEngine;
namespace MyMonetization.Core
{
    public class AudienceNetworkInterstitial
    {
        InterstitialAd interstitial;
        private GameObject registeredGameObject;
        bool _isLoaded, didClose;
        /// <summary>
        /// Reading this has a side effect: when nothing is loaded it disposes any in-flight ad and
        /// starts a new request, so every poll restarts loading.
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                if (_isLoaded)
                    return true;
                else
                {
                    RequestInterstitialAd();
                    return false;
                }
            }
        }

        public AudienceNetworkInterstitial(GameObject regGameObj)
        {
            registeredGameObject = regGameObj;
            RequestInterstitialAd();
        }

        public void ShowInterstitialAd()
        {
            if (_isLoaded)
            {
                interstitial.Show();
                // Cleared when the ad is shown; only the next load delegate sets it again.
                _isLoaded = false;
            }
            else
            {
                RequestInterstitialAd();
            }
        }

        private void RequestInterstitialAd()
        {
            // Disposing first drops the old ad and its delegates before a new one replaces the
            // field.
            DisposeInterstitial();
            interstitial = new InterstitialAd("YOUR_AUDIENCE_NETWORK_INTERSTITIAL_PLACEMENT_ID");

            this.interstitial.Register(registeredGameObject);

            // Set delegates to get notified on changes or when the user interacts with the ad.
            this.interstitial.InterstitialAdDidLoad = () =>
            {
                _isLoaded = true;
                didClose = false;
            };
            this.interstitial.InterstitialAdDidFailWithError = (string error) =>
            {
            };
            this.interstitial.InterstitialAdWillLogImpression = () =>
            {
            };
            this.interstitial.InterstitialAdDidClick = () =>
            {
            };
            this.interstitial.interstitialAdDidClose = () =>
            {
                // Set before the re-request; the new ad's load delegate clears it again.
                didClose = true;
                DisposeInterstitial();
                RequestInterstitialAd();
            };
            this.interstitial.interstitialAdActivityDestroyed = () =>
            {
            };

            // Initiate the request to load the ad.
            this.interstitial.LoadAd();
        }

        public void DisposeInterstitial()
        {
            if (interstitial != null)
                interstitial.Dispose();
            interstitial = null;
        }
    }
}
