// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service: a load fills at once and raises the
// loaded event; showing a loaded ad raises opening, rewarded (rewarded video), then closed, and it is no longer loaded.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Only tests set this: loads then fail for want of fill.
        /// </summary>
        public static bool noFillForTests;

        public static void Initialize(string appId) { Debug.Log("MobileAds initialised: " + appId); }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { Debug.Log("Banner " + adUnitId + (MobileAds.noFillForTests ? " failed to load" : " shown")); }
        public void Hide() { Debug.Log("Banner " + adUnitId + " hidden"); }
        public void Destroy() { Debug.Log("Banner " + adUnitId + " destroyed"); }
    }

    /// <summary>
    /// What the interstitial and the rewarded video share: load, opening, closed.
    /// </summary>
    public abstract class FullScreenAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        protected void Load()
        {
            loaded = !MobileAds.noFillForTests;
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Watched();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Watched() { }
        public void Destroy() { loaded = false; }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { Load(); }
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        /// <summary>
        /// Only tests set this: the viewer closes the video before the reward.
        /// </summary>
        public static bool closedEarlyForTests;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { Load(); }

        protected override void Watched()
        {
            if (!closedEarlyForTests) OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
        }
    }
}
