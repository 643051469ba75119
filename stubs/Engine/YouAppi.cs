// Stand-in for the YouAppi SDK (YouAPPiSDK.Api), an ad service: a load fills at once and raises LoadSuccess; showing a
// loaded ad raises Rewarded (rewarded video), then AdEnded, and it is no longer loaded; showing another raises
// ShowFailure.
using System;
using UnityEngine;

namespace YouAPPiSDK.Api
{
    public class YouAppi
    {
        /// <summary>
        /// Only tests set this: loads then fail for want of fill.
        /// </summary>
        public static bool noFillForTests;

        public void initialize(string accessToken, bool log) { Debug.Log("YouAppi initialised"); }
        public YAInterstitialAd interstitialAd(string adUnitId) { return new YAInterstitialAd(); }
        public YAInterstitialVideoAd interstitialVideo(string adUnitId) { return new YAInterstitialVideoAd(); }
        public YARewardedVideoAd rewardedVideo(string adUnitId) { return new YARewardedVideoAd(); }
    }

    public class YAAdUnit
    {
        bool loaded;

        public event EventHandler LoadSuccess;
        public event EventHandler LoadFailure;
        public event EventHandler AdEnded;
        public event EventHandler ShowFailure;

        public void load()
        {
            loaded = !YouAppi.noFillForTests;
            if (loaded) LoadSuccess?.Invoke(this, EventArgs.Empty);
            else LoadFailure?.Invoke(this, EventArgs.Empty);
        }

        public void show()
        {
            if (!loaded)
            {
                ShowFailure?.Invoke(this, EventArgs.Empty);
                return;
            }
            loaded = false;
            Debug.Log("YouAppi " + GetType().Name + " shown");
            Watched();
            AdEnded?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Watched() { }
    }

    public class YAInterstitialAd : YAAdUnit { }

    public class YAInterstitialVideoAd : YAAdUnit { }

    public class YARewardedVideoAd : YAAdUnit
    {
        public event EventHandler Rewarded;

        protected override void Watched() { Rewarded?.Invoke(this, EventArgs.Empty); }
    }
}
