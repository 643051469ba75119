/*
 * Test component that connects UI buttons and a coin counter to an AdsController. Unity runs
 * Awake, then OnEnable, then Start, so the loaded-event handlers are attached before Start
 * initializes the controller and preloads both full-screen ads. Each loaded event makes its button
 * clickable. The public show methods pass callbacks to the controller; each callback requests the
 * next ad and adds coins.
 */
using UnityEngine;
using TMPro;
using com.fenvitix.ads;
using UnityEngine.UI;

public class AdsTesting : MonoBehaviour
{
    #region Serialized Fields

    [SerializeField]
    private AdsController _adsController;

    [SerializeField]
    private TextMeshProUGUI _coinText;

    [SerializeField]
    private Button _interstitialButton;
    [SerializeField]
    private Button _rewardedButton;

    [SerializeField]
    private GameObject _confirmationWindow;

    #endregion

    #region Member Variables

    private int coinValue = 0;
    #endregion

    #region Monobehaviour Method

    /// <summary>
    /// Shows the starting count of 0 before any ad is played.
    /// </summary>
    void Awake ()
    {
        _coinText.text = coinValue.ToString();
    }

    void Start ()
    {
        // Init must come first because both request calls use the ad IDs and ad objects that it
        // sets up.
        _adsController.Init();
        _adsController.RequestInterstitial();
        _adsController.RequestRewardedVideo();
    }

    void OnEnable ()
    {
        // Subscribing here, and unsubscribing in OnDisable, keeps the handlers from running on a
        // disabled component.
        _adsController.OnInterstitialLoaded += SetAdsControllerOnOnInterstitialLoaded;
        _adsController.OnRewardedVideoLoaded += SetAdsControllerOnOnRewardedVideoLoaded;
    }

    void OnDisable ()
    {
        _adsController.OnInterstitialLoaded -= SetAdsControllerOnOnInterstitialLoaded;
        _adsController.OnRewardedVideoLoaded -= SetAdsControllerOnOnRewardedVideoLoaded;
    }

    private void SetAdsControllerOnOnRewardedVideoLoaded ()
    {
        _rewardedButton.interactable = true;
    }

    private void SetAdsControllerOnOnInterstitialLoaded ()
    {
        _interstitialButton.interactable = true;
    }

    #endregion

    #region Public Methods

    public void ShowBanner ()
    {
        _adsController.RequestBanner();
    }

    public void HideBanner ()
    {
        _adsController.HideBanner();
    }

    /// <summary>
    /// The callback runs only when the controller reports a finished or rewarded view. The callback
    /// hides the confirmation window, queues the next rewarded video and grants 100 coins.
    /// </summary>
    public void ShowRewardedVideo ()
    {
        _adsController.ShowRewardedVideo(() =>
        {
            _confirmationWindow.SetActive(false);
            _adsController.RequestRewardedVideo();
            AddCoin(100);
        });
    }

    /// <summary>
    /// Grants 10 coins per completed interstitial and requests the next one, so one interstitial
    /// then one rewarded video takes the count from 0 to 110.
    /// </summary>
    public void ShowInterstitial ()
    {
        _adsController.ShowInterstitial(() =>
        {
            _adsController.RequestInterstitial();
            AddCoin(10);
        });
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Adds value to the running total and refreshes the label. For example, 100 plus 10 gives 110.
    /// </summary>
    private void AddCoin (int value)
    {
        Debug.Log("ADD COIN = " + value);
        coinValue += value;
        _coinText.text = coinValue.ToString();
        Debug.Log("TOTAL COIN NOW " + coinValue);
    }
    #endregion
}
