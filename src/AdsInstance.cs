/*
 * Defines the contract for an ad network wrapper. A subclass gets its network token through the
 * constructor and implements loading and showing for banner, interstitial, interstitial video and
 * rewarded units. It publishes readiness through three reactive flags that start false, and every
 * show method takes an optional ShowResult callback.
 */
using System;
using UnityEngine.Advertisements;

public abstract class AdsInstance
{
	#region PARAMETERS

	#region PROTECTED_VARIABLES

	protected string AdsToken;

	#endregion

	#region PUBLIC_VARIABLES

	/// <summary>
	/// UniRx reactive properties, so callers can subscribe to readiness changes instead of polling.
	/// </summary>
	public UniRx.BoolReactiveProperty IsInterstitialAdsReady = new UniRx.BoolReactiveProperty(false);
	public UniRx.BoolReactiveProperty IsInterstitialVideoAdsReady = new UniRx.BoolReactiveProperty(false);
	public UniRx.BoolReactiveProperty IsRewardedVideoAdsReady = new UniRx.BoolReactiveProperty(false);

	#endregion

	#endregion

	public AdsInstance(string token)
	{
		AdsToken = token;
	}

	#region PUBLIC_METHODS

	public abstract void LoadAds();
	public abstract void LoadBanner();
	public abstract void LoadInterstitialAds();
	public abstract void LoadInterstitialVideoAds();
	public abstract void LoadRewardedAds();
	public abstract void ShowBanner(Action<ShowResult> callback = null);
	public abstract void ShowInterstitialAds(Action<ShowResult> callback = null);
	public abstract void ShowInterstitialVideoAds(Action<ShowResult> callback = null);
	public abstract void ShowRewardedAds(Action<ShowResult> callback = null);


	#endregion
}
