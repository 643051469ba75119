/*
 * Wraps the YouAppi SDK as an AdsInstance. The constructor initializes the SDK with the token.
 * Each load method creates a unit named by its type plus the adsID suffix and wires success and
 * failure handlers to the matching reactive ready flag. When nothing is ready, a show method
 * reports Failed and reloads everything. Otherwise it attaches end and failure handlers that clear
 * readiness, call LoadAds to replace the used unit and report the result. Banner calls only log a
 * message.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UniRx;
using YouAPPiSDK.Api;

public class YouAppiInstance : AdsInstance
{
	#region PARAMETERS

	#region PRIVATE_VARIABLES

	private YouAPPiSDK.Api.YouAppi youAppi;
	private YouAPPiSDK.Api.YAInterstitialAd interstitialAd;
	private YouAPPiSDK.Api.YAInterstitialVideoAd interstitialVideoAd;
	private YouAPPiSDK.Api.YARewardedVideoAd rewardedVideoAd;

	/// <summary>
	/// Appended to each placement name; with adsID "Main" the interstitial unit is
	/// "InterstitialMain".
	/// </summary>
	private string adsID = string.Empty;

	#endregion

	#endregion

	public YouAppiInstance(string token, string adsID = "") : base(token)
	{
		this.youAppi = new YouAPPiSDK.Api.YouAppi();
		this.youAppi.initialize(token, true);
		this.adsID = adsID;
	}

	#region EVENTS

	public event EventHandler OnInterstitialAdsLoaded;
	public event EventHandler OnRewardedAdsLoaded;

	#endregion

	#region PUBLIC_METHODS

	/// <summary>
	/// Requests every unit type; each loader skips a unit whose ready flag is already true, so
	/// calling this after a show reloads only the unit that was used.
	/// </summary>
	public override void LoadAds()
	{
		LoadBanner();
		LoadInterstitialAds();
		LoadInterstitialVideoAds();
		LoadRewardedAds();
	}
	public override void LoadBanner()
	{
		Debug.Log("YouAppi doesnt have Banner Ads");
	}

	public override void LoadInterstitialAds()
	{
		// Each load creates a new ad object with its own handlers; success sets the flag before
		// raising OnInterstitialAdsLoaded, so listeners already see the unit as ready.
		if (!IsInterstitialAdsReady.Value)
		{
			interstitialAd = youAppi.interstitialAd("Interstitial" + adsID);
			interstitialAd.LoadSuccess += (sender, AdUnitEventArg) =>
			{
				IsInterstitialAdsReady.Value = true;

				if (OnInterstitialAdsLoaded != null)
					OnInterstitialAdsLoaded(this, new System.EventArgs());
			};
			interstitialAd.LoadFailure += (sender, e) =>
			{
				UnityEngine.Debug.Log("Fail Load YouAppi interstitialAd : " + e);
				IsInterstitialAdsReady.Value = false;
			};
			interstitialAd.load();
		}
	}

	public override void LoadInterstitialVideoAds()
	{
		if (!IsInterstitialVideoAdsReady.Value)
		{

			interstitialVideoAd = youAppi.interstitialVideo("InterstitialVideo" + adsID);
			interstitialVideoAd.LoadSuccess += (sender, AdUnitEventArg) =>
			{
				IsInterstitialVideoAdsReady.Value = true;

				if (OnInterstitialAdsLoaded != null)
					OnInterstitialAdsLoaded(this, new System.EventArgs());
			};
			interstitialVideoAd.LoadFailure += (sender, e) =>
			{
				IsInterstitialVideoAdsReady.Value = false;
			};
			interstitialVideoAd.load();
		}
	}

	public override void LoadRewardedAds()
	{
		if (!IsRewardedVideoAdsReady.Value)
		{
			rewardedVideoAd = youAppi.rewardedVideo("RewardedVideo" + adsID);
			rewardedVideoAd.LoadSuccess += (sender, AdUnitEventArg) =>
			{
				IsRewardedVideoAdsReady.Value = true;

				if (OnRewardedAdsLoaded != null)
					OnRewardedAdsLoaded(this, new System.EventArgs());
			};
			rewardedVideoAd.LoadFailure += (sender, e) =>
			{
				IsRewardedVideoAdsReady.Value = false;
			};
			rewardedVideoAd.load();
		}
	}
	public override void ShowBanner(System.Action<ShowResult> callback = null)
	{
		Debug.Log("YouAppi doesnt have Banner Ads");
	}

	public override void ShowInterstitialAds(System.Action<ShowResult> callback = null)
	{
		// When not ready, the caller hears Failed at once and a reload of all units starts, so a
		// later call may succeed.
		if (!IsInterstitialAdsReady.Value)
		{
			if (callback != null)
				callback(ShowResult.Failed);

			LoadAds();
			return;
		}
		// Handlers go onto the current ad object at each show; both paths clear readiness and
		// reload before they report to the caller.
		interstitialAd.AdEnded += (sender, e) =>
		{
			IsInterstitialAdsReady.Value = false;
			LoadAds();
			if (callback != null)
				callback(ShowResult.Finished);
		};

		interstitialAd.ShowFailure += (sender, e) =>
		{
			IsInterstitialAdsReady.Value = false;
			LoadAds();
			if (callback != null)
				callback(ShowResult.Failed);
		};

		interstitialAd.show();
	}

	public override void ShowInterstitialVideoAds(System.Action<ShowResult> callback = null)
	{
		if (!IsInterstitialVideoAdsReady.Value)
		{
			LoadAds();
			if (callback != null)
				callback(ShowResult.Failed);
			return;
		}
		interstitialVideoAd.AdEnded += (sender, e) =>
		{
			IsInterstitialVideoAdsReady.Value = false;
			LoadAds();
			if (callback != null)
				callback(ShowResult.Finished);
		};

		interstitialVideoAd.ShowFailure += (sender, e) =>
		{
			IsInterstitialVideoAdsReady.Value = false;
			LoadAds();
			if (callback != null)
				callback(ShowResult.Failed);
		};

		interstitialVideoAd.show();
	}

	public override void ShowRewardedAds(System.Action<ShowResult> callback = null)
	{
		// Captured by the handlers below: Rewarded sets it, and AdEnded reads it to report
		// Finished when the reward fired first or Skipped when it did not.
		bool isRewarded = false;
		if (!IsRewardedVideoAdsReady.Value)
		{
			LoadAds();
			if (callback != null)
				callback(ShowResult.Failed);
			return;
		}
		rewardedVideoAd.AdEnded += (sender, e) =>
		{
			UnityEngine.Debug.Log("Rewarde Video Completed : Ended");
			IsRewardedVideoAdsReady.Value = false;
			LoadAds();
			if (callback != null)
			{
				ShowResult result = isRewarded ? ShowResult.Finished : ShowResult.Skipped;
				callback(result);
			}
		};

		rewardedVideoAd.Rewarded += (sender, arg) =>
		{
			UnityEngine.Debug.Log("Rewarde Video Completed : Rewarded");
			isRewarded = true;
		};

		rewardedVideoAd.ShowFailure += (sender, e) =>
		{
			IsRewardedVideoAdsReady.Value = false;
			LoadAds();
			if (callback != null)
				callback(ShowResult.Failed);
		};

		rewardedVideoAd.show();
	}

	#endregion
}
