/*
 * Wraps two ad sources, Google Mobile Ads and a YouAppiInstance, behind one set of load, show and
 * readiness calls. Init chooses the platform's AdsSetting, creates both sources and attaches the
 * persistent rewarded-video handlers, and it must run before any other call. Show calls try the
 * YouAppiInstance first and fall back to Google. Callers get their callback only on a finished or
 * rewarded view. Load events from Google are forwarded through OnInterstitialLoaded and
 * OnRewardedVideoLoaded, and a closed Google ad triggers a reload of that type.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

namespace com.fenvitix.ads
{
    [Serializable]
    public class AdsController
    {
        #region Public Events and Methods

        public delegate void InterstitialLoaded ();
        public event InterstitialLoaded OnInterstitialLoaded;

        public delegate void RewardedVideoLoaded ();
        public event RewardedVideoLoaded OnRewardedVideoLoaded;
        #endregion

        #region Serialized Field
        [SerializeField]
        private AdsSetting _androidAdsId;

        [SerializeField]
        private AdsSetting _iosAdsId;
        #endregion

        #region Private Field
        private AdsSetting _currentAdsID;
        private BannerView _bannerView;
        private InterstitialAd _interstitial;
        private RewardBasedVideoAd _rewardBasedVideo;
        #endregion

        [SerializeField]
        private string _testDeviceID;

        private YouAppiInstance youAppiInstance;

        private string youappiAccessToken = "YOUR_YOUAPPI_ACCESS_TOKEN";

        #region Initialization

        public void Init ()
        {
            // Only the iPhone player uses the iOS settings; Android, the editor and every other
            // platform use the Android settings.
            _currentAdsID = Application.platform == RuntimePlatform.IPhonePlayer ? _iosAdsId : _androidAdsId;

            youAppiInstance = new YouAppiInstance(youappiAccessToken, "_TTSLontong");

            GoogleMobileAds.Api.MobileAds.Initialize(_currentAdsID.APP_ID);
            InitInterstitial();
            InitRewardedVideo();
        }

        /// <summary>
        /// Builds a new empty request for each load.
        /// </summary>
        private AdRequest getAdRequest ()
        {
            return new AdRequest.Builder().Build();
        }
        #endregion

        #region Banner Ads
        public void RequestBanner ()
        {
            // Each call destroys the previous banner, then builds and loads a new bottom banner.
            DestroyBanner();
            _bannerView = new BannerView(_currentAdsID.BANNER_ADS_ID, AdSize.Banner, AdPosition.Bottom);
            _bannerView.LoadAd(getAdRequest());
        }

        /// <summary>
        /// Hides the banner but keeps it. Before the first RequestBanner this does nothing.
        /// </summary>
        public void HideBanner ()
        {
            if ( _bannerView != null )
            {
                _bannerView.Hide();
            }
        }

        public void DestroyBanner ()
        {
            if ( _bannerView != null )
            {
                _bannerView.Destroy();
            }
        }
        #endregion

        #region Interstitial Ads
        /// <summary>
        /// Returns true if any of the three interstitial sources is ready. _interstitial is
        /// dereferenced here, so call this only after RequestInterstitial.
        /// </summary>
        public bool IsInterstitialReady ()
        {
            return _interstitial.IsLoaded() || youAppiInstance.IsInterstitialAdsReady.Value || youAppiInstance.IsInterstitialVideoAdsReady.Value;
        }

        private void InitInterstitial ()
        {
        }

        /// <summary>
        /// Reloading on close means a new interstitial is already loading before the next show is
        /// attempted.
        /// </summary>
        private void InterstitialOnOnAdClosed ( object sender, EventArgs e )
        {
            Debug.Log("INTERSTITIAL ADS CLOSED");
            RequestInterstitial();
        }

        private void SetInterstitialOnOnAdFailedToLoad ( object sender, AdFailedToLoadEventArgs e )
        {
            Debug.Log("INTERSTITIAL ADS FAILED TO LOAD");
        }

        private void SetInterstitialOnOnAdOpening ( object sender, EventArgs e )
        {
            Debug.Log("OPEN INTERSTITIAL ADS");
        }
        /// <summary>
        /// The null check skips the raise when nobody is subscribed.
        /// </summary>
        private void SetInterstitialOnOnAdLoaded ( object sender, EventArgs e )
        {
            Debug.Log("INTERSTITIAL ADS LOADED");
            if ( OnInterstitialLoaded != null )
            {
                OnInterstitialLoaded();
            }
        }

        /// <summary>
        /// Any previous Google interstitial has its handlers detached and is destroyed first, so
        /// its late events cannot reach this controller. A new object then gets all four handlers
        /// before LoadAd is called. Both YouAppiInstance interstitial kinds are asked to load too.
        /// </summary>
        public void RequestInterstitial ()
        {
            if ( _interstitial != null )
            {
                CloseInsterstitial();
            }
            youAppiInstance.LoadInterstitialAds();
            youAppiInstance.LoadInterstitialVideoAds();
            _interstitial = new InterstitialAd(_currentAdsID.INTERSTITIAL_ADS_ID);
            _interstitial.OnAdLoaded += SetInterstitialOnOnAdLoaded;
            _interstitial.OnAdOpening += SetInterstitialOnOnAdOpening;
            _interstitial.OnAdFailedToLoad += SetInterstitialOnOnAdFailedToLoad;
            _interstitial.OnAdClosed += InterstitialOnOnAdClosed;

            _interstitial.LoadAd(getAdRequest());
        }

        /// <summary>
        /// Tries the sources in order: YouAppiInstance static interstitial, then its video
        /// interstitial, then Google. For the YouAppiInstance paths the callback runs only on
        /// ShowResult.Finished, not on Skipped or Failed. If no source is ready, nothing is shown
        /// and the callback never runs.
        /// </summary>
        public void ShowInterstitial ( Action callback = null )
        {
            if ( youAppiInstance.IsInterstitialAdsReady.Value )
            {
                youAppiInstance.ShowInterstitialAds((result) =>
                {
                    if (result == ShowResult.Finished)
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    }
                });
            }
            else if ( youAppiInstance.IsInterstitialVideoAdsReady.Value )
            {
                youAppiInstance.ShowInterstitialVideoAds((result) =>
                {
                    if (result == ShowResult.Finished)
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    }
                });
            }
            else
            {
                // The handler is declared as null first so the lambda can refer to itself and
                // unsubscribe after a single close.
                EventHandler<EventArgs> onAdClosed = null;
                onAdClosed = ( sender, args ) =>
                {
                    _interstitial.OnAdClosed -= onAdClosed;
                    // On the Google path any close counts, whether or not the ad was watched to
                    // the end.
                    if ( callback != null )
                    {
                        callback();
                    }
                };

                if ( _interstitial.IsLoaded() )
                {
                    _interstitial.OnAdClosed += onAdClosed;
                    _interstitial.Show();
                }
            }
        }

        /// <summary>
        /// Detaches the four handlers added by RequestInterstitial and destroys the ad. The field
        /// still points at the destroyed object until RequestInterstitial replaces it.
        /// </summary>
        public void CloseInsterstitial ()
        {
            if ( _interstitial != null )
            {
                _interstitial.OnAdLoaded -= SetInterstitialOnOnAdLoaded;
                _interstitial.OnAdOpening -= SetInterstitialOnOnAdOpening;
                _interstitial.OnAdFailedToLoad -= SetInterstitialOnOnAdFailedToLoad;
                _interstitial.OnAdClosed -= InterstitialOnOnAdClosed;

                _interstitial.Destroy();
            }
        }
        #endregion

        #region Rewarded Video

        /// <summary>
        /// A null _rewardBasedVideo means Init has not run, so the method reports not ready instead
        /// of dereferencing it.
        /// </summary>
        public bool IsRewardedVideoReady ()
        {
            if ( _rewardBasedVideo == null )
            {
                return false;
            }
            return youAppiInstance.IsRewardedVideoAdsReady.Value || _rewardBasedVideo.IsLoaded();
        }

        /// <summary>
        /// RewardBasedVideoAd.Instance is the shared Google rewarded object. Its handlers are
        /// attached once here, whereas interstitial handlers are attached on each request.
        /// </summary>
        private void InitRewardedVideo ()
        {

            _rewardBasedVideo = RewardBasedVideoAd.Instance;

            _rewardBasedVideo.OnAdLoaded += SetRewardBasedVideoOnOnAdLoaded;
            _rewardBasedVideo.OnAdOpening += SetRewardBasedVideoOnOnAdOpening;
            _rewardBasedVideo.OnAdFailedToLoad += SetRewardBasedVideoOnOnAdFailedToLoad;
            _rewardBasedVideo.OnAdClosed += SetRewardBasedVideoOnOnAdClosed;
        }

        /// <summary>
        /// Queues the next rewarded video as soon as one closes.
        /// </summary>
        private void SetRewardBasedVideoOnOnAdClosed ( object sender, EventArgs e )
        {
            Debug.Log("REWARDED VIDEO CLOSED");
            RequestRewardedVideo();
        }

        private void SetRewardBasedVideoOnOnAdFailedToLoad ( object sender, AdFailedToLoadEventArgs e )
        {
            Debug.Log("REWARDED VIDEO FAILED TO LOAD");
        }

        private void SetRewardBasedVideoOnOnAdOpening ( object sender, EventArgs e )
        {
            Debug.Log("REWARDED VIDEO OPENED");
        }

        private void SetRewardBasedVideoOnOnAdLoaded ( object sender, EventArgs e )
        {
            Debug.Log("REWARDED VIDEO LOADED");
            if ( OnRewardedVideoLoaded != null )
            {
                OnRewardedVideoLoaded();
            }
        }

        /// <summary>
        /// The Google singleton is reused for every load; only the request and the rewarded unit ID
        /// are passed in.
        /// </summary>
        public void RequestRewardedVideo ()
        {
            youAppiInstance.LoadRewardedAds();
            _rewardBasedVideo.LoadAd(getAdRequest(), _currentAdsID.REWARDED_ADS_ID);
        }

        /// <summary>
        /// Uses the YouAppiInstance when it is ready, calling back only on ShowResult.Finished.
        /// Otherwise it uses the loaded Google video, and if that is not loaded nothing happens.
        /// </summary>
        public void ShowRewardedVideo ( Action callback = null )
        {
            if ( youAppiInstance.IsRewardedVideoAdsReady.Value )
            {
                youAppiInstance.ShowRewardedAds((result) =>
                {
                    if (result == ShowResult.Finished)
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    }
                });
            }
            else
            {
                // Captured per call, so a reward from one show cannot leak into another.
                bool isRewarded = false;

                EventHandler<Reward> onRewardVideoRewarded = null;
                onRewardVideoRewarded += ( sender, reward ) =>
                {
                    isRewarded = true;
                    _rewardBasedVideo.OnAdRewarded -= onRewardVideoRewarded;
                };

                EventHandler<EventArgs> onRewardedVideoClosed = null;
                // The callback needs OnAdRewarded to fire before the close. For example, a viewer
                // who closes early never sets isRewarded, so no callback runs, though this handler
                // still removes itself.
                onRewardedVideoClosed += ( sender, args ) =>
                {
                    if ( isRewarded && callback != null )
                    {
                        callback();
                    }
                    _rewardBasedVideo.OnAdClosed -= onRewardedVideoClosed;
                };

                // The one-shot handlers are attached only when a show will actually happen, so
                // they never linger on a video that is not loaded.
                if ( _rewardBasedVideo.IsLoaded() )
                {
                    _rewardBasedVideo.OnAdRewarded += onRewardVideoRewarded;
                    _rewardBasedVideo.OnAdClosed += onRewardedVideoClosed;
                    _rewardBasedVideo.Show();
                }
            }
        }

        /// <summary>
        /// Removes only the four persistent handlers from InitRewardedVideo and does not destroy
        /// the shared singleton. The per-show handlers remove themselves.
        /// </summary>
        public void CloseRewardedVideo ()
        {
            if ( _rewardBasedVideo != null )
            {
                _rewardBasedVideo.OnAdLoaded -= SetRewardBasedVideoOnOnAdLoaded;
                _rewardBasedVideo.OnAdOpening -= SetRewardBasedVideoOnOnAdOpening;
                _rewardBasedVideo.OnAdFailedToLoad -= SetRewardBasedVideoOnOnAdFailedToLoad;
                _rewardBasedVideo.OnAdClosed -= SetRewardBasedVideoOnOnAdClosed;
            }
        }
        #endregion
    }
}
