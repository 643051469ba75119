/*
 * Drives in-game advertising through two paths. One is a serialized AdsController that requests
 * and shows banner, interstitial and rewarded video ads. The other is a pair of ZAPR interstitial
 * and rewarded plugins that are added as components and loaded on deferred coroutines. The ZAPR
 * listener callbacks keep static ready flags current, start a fresh load after each close, reward
 * or error, and pass a ShowResult to the callback stored by the last show call. Start sets up ZAPR
 * first, then initializes the controller and requests every ad type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using System;
using System.Collections;
using com.fenvitix.ads;

public class AdMobController : MonoBehaviour, IZaprInterstitialAdListener, IZaprRewardedVideoAdListener, IZaprAdStatusListener
{
    /// <summary>
    /// Singleton reference set in Awake; if more than one instance awakens, the last one replaces
    /// it.
    /// </summary>
    public static AdMobController Instance;

    /// <summary>
    /// Must be assigned in the inspector, since OnEnable, Start and the request and show wrappers
    /// use it directly; only isRewardedAdsReady checks it for null.
    /// </summary>
    [SerializeField]
    private AdsController _adsController;

    #region Unity Ads

    public int interstitialLimit;
    /// <summary>
    /// Starts at interstitialLimit each time Start runs.
    /// </summary>
    private int interstitialCount;

    #endregion

    /// <summary>
    /// ADS CALL BACK
    /// </summary>
    #region Event Raise

    public delegate void InterstitialClosedEventHandler();
    public Text adDebug;
    public AdPosition adPosition;
    public static InterstitialClosedEventHandler interClosed;

    public delegate void AdLoadedEventHandler();
    public static AdLoadedEventHandler adLoaded;

    public delegate void AdFailedEventHandler();
    public static AdFailedEventHandler adFailed;

    #endregion

    #region ZAPR
    public string zaprInterstitialId;
    public string zaprRewardedVideoAdsId;

    /// <summary>
    /// ZAPR state is static, so every instance shares it and it outlives a destroyed controller; a
    /// stored callback stays in place until a later show call replaces it.
    /// </summary>
    private static ZaprInterstitialAdPlugin interstitialPlugin = null;
    private static bool isZaprInterstitialAdsReady = false;
    private static Action<ShowResult> zaprInterstitialCallback;

    private static ZaprRewardedVideoAdPlugin rewardedVideoPlugin = null;
    private static bool isZaprRewardedVideoReady = false;
    private static Action<ShowResult> zaprRewardedAdsCallback;

    private ZaprDataSdkPlugin zaprDataPlugin;

    #endregion

    /// <summary>
    /// Reset to GoogleMobileAds on every Start.
    /// </summary>
    public static AdsProvider currentActiveProvider = AdsProvider.GoogleMobileAds;

    /// <summary>
    /// Reads only the AdsController rewarded state; the ZAPR rewarded flag is not consulted, and a
    /// missing controller gives false.
    /// </summary>
    public bool isRewardedAdsReady()
    {
	    if (_adsController == null)
	    {
		    return false;
        }

	    return _adsController.IsRewardedVideoReady();
    }

	#region Monobehaviour Callback

	void Awake()
	{
		Instance = this;

	}

	/// <summary>
	/// The ZAPR data SDK and both ZAPR ad units start first, each on its own coroutine; then the
	/// AdsController is initialized before any request is made.
	/// </summary>
	void Start()
	{
        currentActiveProvider = AdsProvider.GoogleMobileAds;

        InitZaprSDK();
        initZaprInterstitialAds();
        initZaprRewardedAds();

        _adsController.Init();
        _adsController.RequestBanner();
        _adsController.RequestInterstitial();
        _adsController.RequestRewardedVideo();
		interstitialCount = interstitialLimit;
	}

	/// <summary>
	/// OnEnable runs before Start, so this handler exists before the first rewarded request; the
	/// matching removal in OnDisable stops repeated enable cycles from stacking duplicate handlers.
	/// </summary>
	void OnEnable()
	{
	    _adsController.OnRewardedVideoLoaded += AdsControllerOnOnRewardedVideoLoaded;
	}

	void OnDisable()
	{
		_adsController.OnRewardedVideoLoaded -= AdsControllerOnOnRewardedVideoLoaded;
	}

	#endregion

	#region Rewarded Ads

	/// <summary>
	/// Relays the controller's rewarded-loaded event to EventManager so other game code learns that
	/// a video can be played.
	/// </summary>
	private void AdsControllerOnOnRewardedVideoLoaded()
	{
		EventManager.VideoAdsReadyToPlayMethod();
	}

	//Video Ads
	public void ShowVideoAds(System.Action<ShowResult> callback)
	{
	    // Shows an interstitial, not a rewarded video; whenever the controller invokes the
	    // completion action the caller gets Finished, so this path never reports Failed or
	    // Skipped.
	    _adsController.ShowInterstitial(() =>
	    {
		    if (callback != null)
		    {
			    callback(ShowResult.Finished);
		    }
	    });
	}
	//Rewarded Ads
	public void ShowRewardedAds(System.Action<ShowResult> callback)
	{
	    // Same wrapping as ShowVideoAds: any completion of the rewarded video reaches the caller
	    // as Finished.
	    _adsController.ShowRewardedVideo(() =>
	    {
		    if (callback != null)
		    {
			    callback(ShowResult.Finished);
		    }
	    });
    }

    public void RequestGoogleRewardedAds()
	{
		_adsController.RequestRewardedVideo();
    }

    #endregion

    #region ADMANAGER ALL ADS
    /// <summary>
    /// Static so that IAPManager can record the no-ads purchase without holding an instance.
    /// </summary>
    public static void PurchasedNoAds()
	{
        PlayerPrefs.SetString(StringManager.NoAdsPurchased, "purchased");
    }

    public void RequestBanner()
	{
		_adsController.RequestBanner();
	}

    public void RequestInterstitial()
	{
		_adsController.RequestInterstitial();
	}

    void HideAds()
	{
		_adsController.HideBanner();
	}

    /// <summary>
    /// Clears the ready flag and stored callback, adds the plugin to this GameObject and hands the
    /// load to a coroutine.
    /// </summary>
    void initZaprInterstitialAds()
    {
        isZaprInterstitialAdsReady = false;
        zaprInterstitialCallback = null;
        interstitialPlugin = gameObject.AddComponent<ZaprInterstitialAdPlugin>();
        StartCoroutine(RequestZaprInterstitial());
    }
    
    /// <summary>
    /// The callback is stored only when non-null, so passing null keeps the callback from an
    /// earlier call, and that one fires on the next close or error.
    /// </summary>
    static void showZaprInterstitialAds(Action<ShowResult> callback)
    {
        interstitialPlugin.showInterstitialAd();
        if (callback != null)
            zaprInterstitialCallback = callback;
    }
        
    IEnumerator RequestZaprInterstitial()
    {
        // Defers setup to the end of the frame and keeps waiting while the plugin reference is
        // null; it then turns off permission prompts, registers this object as both status and
        // load listener, and starts the load.
        yield return new WaitForEndOfFrame();
        while (interstitialPlugin == null)
        {
            yield return new WaitForEndOfFrame();
        }
        interstitialPlugin.enableRuntimePermissionRequest(false);
        if (Debug.isDebugBuild)
        {
            Debug.Log("Request Interstitial Ads Zapr");
        }
        interstitialPlugin.setInterstitialAdBackgroundColor("#AAFFFFFF");
        interstitialPlugin.setAdStatusListener(this);
        interstitialPlugin.loadInterstitialAd(zaprInterstitialId, this);
    }

    public void onInterstitialAdReady()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("onInterstitialAdReady");
        }
        // Stays true until the ad is shown or reports an error.
        isZaprInterstitialAdsReady = true;
    }
    public void onInterstitialAdShown()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("onInterstitialAdShown");
        }
        isZaprInterstitialAdsReady = false;
    }
    public void onInterstitialAdClicked()
    {
    }
    /// <summary>
    /// Refreshes the ZAPR UI, reports Finished and then starts loading the next interstitial; the
    /// callback is not cleared, so it remains attached for later events.
    /// </summary>
    public void onInterstitialAdClosed()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("onInterstitialAdClosed");
        }

        ZaprUiUtils zaprUi = new ZaprUiUtils();
        zaprUi.updateUi();

        if (zaprInterstitialCallback != null)
            zaprInterstitialCallback(ShowResult.Finished);

        StartCoroutine(RequestZaprInterstitial());
    }
    /// <summary>
    /// The reload starts before Failed is reported, and the ready flag is cleared only after the
    /// callback returns.
    /// </summary>
    public void onInterstitialAdError(string error)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("onInterstitialAdError");
        }
        StartCoroutine(RequestZaprInterstitial());

		if (zaprInterstitialCallback != null)
			zaprInterstitialCallback (ShowResult.Failed);

        isZaprInterstitialAdsReady = false;
    }


    //  rewarded
    void initZaprRewardedAds()
    {
        // Mirrors the interstitial setup: the component is added, the flag and callback are reset,
        // and the load is deferred to a coroutine.
        rewardedVideoPlugin = gameObject.AddComponent<ZaprRewardedVideoAdPlugin>();
        isZaprRewardedVideoReady = false;
        zaprRewardedAdsCallback = null;

        StartCoroutine(requestZaprRewardedAds());
    }
    IEnumerator requestZaprRewardedAds()
    {
        // Same deferred wait as RequestZaprInterstitial, but no background colour is set.
        yield return new WaitForEndOfFrame();
        while (rewardedVideoPlugin == null)
        {
            yield return new WaitForEndOfFrame();
        }
        rewardedVideoPlugin.enableRuntimePermissionRequest(false);
        if (Debug.isDebugBuild)
        {
            Debug.Log("Request Rewarded Ads Zapr");
        }
        rewardedVideoPlugin.setAdStatusListener(this);
        rewardedVideoPlugin.loadVideoAd(zaprRewardedVideoAdsId, this);
    }
    /// <summary>
    /// As with interstitials, a null callback leaves the previously stored one in place.
    /// </summary>
    static void showZaprRewardedVideoAds(Action<ShowResult> callback)
    {
        rewardedVideoPlugin.showVideoAd();
        if (callback != null)
            zaprRewardedAdsCallback = callback;
    }
    public void onRewardVideoResponseReceived(string vastXML)
    {
    }
    public void onRewardVideoReady(string vastXML)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("onRewardVideoReady ");
        }
        isZaprRewardedVideoReady = true;
    }
    public void onRewardVideoStarted()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("onRewardVideoStarted ");
        }
        // Readiness is cleared once playback starts, so the flag never reports a video that is
        // already playing.
        isZaprRewardedVideoReady = false;

    }
    public void onRewardVideoClicked()
    {
    }
    public void onRewardVideoFinished()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("onRewardVideoClosed ");
        }
    }
    /// <summary>
    /// Closing the player only logs; the caller hears back only from onRewardVideoGratified or
    /// onRewardVideoError, so a video closed without a reward reports nothing.
    /// </summary>
    public void onRewardVideoPlayerClosed()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("onRewardVideoClosed ");
        }
    }
    /// <summary>
    /// The only path that reports Finished for a ZAPR rewarded video: it clears readiness, starts
    /// the next load and then invokes the callback; rewardType and rewardAmount are not passed on.
    /// </summary>
    public void onRewardVideoGratified(string rewardType, double rewardAmount)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("onRewardVideoGratified ");
        }

		isZaprRewardedVideoReady = false;
        StartCoroutine(requestZaprRewardedAds());


		if (zaprRewardedAdsCallback != null)
			zaprRewardedAdsCallback (ShowResult.Finished);
	}

    /// <summary>
    /// Failed is reported before the reload starts, which is the reverse of the interstitial error
    /// order.
    /// </summary>
    public void onRewardVideoError(string error)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("onRewardVideoError ");
        }
        isZaprRewardedVideoReady = false;

		if (zaprRewardedAdsCallback != null)
			zaprRewardedAdsCallback (ShowResult.Failed);

        StartCoroutine(requestZaprRewardedAds());
    }


    // SDK
    private void InitZaprSDK()
    {
        // The data SDK is added like the ad plugins, and its service starts on a deferred
        // coroutine.
        zaprDataPlugin = gameObject.AddComponent<ZaprDataSdkPlugin>();
        StartCoroutine(StartZaprSDK());
    }
    private IEnumerator StartZaprSDK()
    {
        yield return new WaitForEndOfFrame();
        while (zaprDataPlugin == null)
        {
            yield return new WaitForEndOfFrame();
        }
        zaprDataPlugin.enableRuntimePermissionRequest(false);
        if (Debug.isDebugBuild)
        {
            Debug.Log("Start ZaprSDK");
        }
        if (zaprDataPlugin != null)
        {
            zaprDataPlugin.startZaprService();
        }
    }


    // STATUES
    public void onAdAlreadyLoaded(String adUnitId)
    {
        // The interstitial ID is checked first, so if both IDs were set to the same value only the
        // interstitial flag would be set; an unknown ID changes neither flag.
        if (adUnitId == zaprInterstitialId)
        {
            isZaprInterstitialAdsReady = true;
        }
        else if (adUnitId == zaprRewardedVideoAdsId)
        {
            isZaprRewardedVideoReady = true;
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("onAdAlreadyLoaded " + adUnitId);
        }
    }
    /// <summary>
    /// Blocked requests are only logged; no reload is scheduled, so the unit stays unloaded until
    /// another callback starts a request.
    /// </summary>
    public void onAdRequestBlocked(int seconds, String adUnitId)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("onAdRequestBlocked for " + seconds + " seconds, adunitid:" + adUnitId);
        }
    }
    #endregion

    /// <summary>
    /// Destroys each ZAPR ad plugin that was created; a plugin that was never created is skipped.
    /// </summary>
    void OnApplicationQuit()
	{
		if (interstitialPlugin != null) 
			interstitialPlugin.destroy();

		if (rewardedVideoPlugin != null)
			rewardedVideoPlugin.destroy ();
	}
}
