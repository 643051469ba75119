// Stand-in for the Zapr SDK's Unity plugins, an ad and audience-data service: a load fills at once and tells the
// listener the ad is ready; a shown ad tells it shown and closed (interstitial) or started, gratified and closed (video).
using UnityEngine;

public interface IZaprAdStatusListener
{
    void onAdAlreadyLoaded(string adUnitId);
    void onAdRequestBlocked(int seconds, string adUnitId);
}

public interface IZaprInterstitialAdListener
{
    void onInterstitialAdReady();
    void onInterstitialAdShown();
    void onInterstitialAdClicked();
    void onInterstitialAdClosed();
    void onInterstitialAdError(string error);
}

public interface IZaprRewardedVideoAdListener
{
    void onRewardVideoResponseReceived(string vastXML);
    void onRewardVideoReady(string vastXML);
    void onRewardVideoStarted();
    void onRewardVideoClicked();
    void onRewardVideoFinished();
    void onRewardVideoPlayerClosed();
    void onRewardVideoGratified(string rewardType, double rewardAmount);
    void onRewardVideoError(string error);
}

public class ZaprDataSdkPlugin : MonoBehaviour
{
    public void enableRuntimePermissionRequest(bool enable) { }
    public void startZaprService() { Debug.Log("Zapr data service started"); }
}

public class ZaprInterstitialAdPlugin : MonoBehaviour
{
    IZaprInterstitialAdListener listener;
    bool loaded;

    public void enableRuntimePermissionRequest(bool enable) { }
    public void setInterstitialAdBackgroundColor(string color) { }
    public void setAdStatusListener(IZaprAdStatusListener statusListener) { }

    public void loadInterstitialAd(string adUnitId, IZaprInterstitialAdListener adListener)
    {
        listener = adListener;
        loaded = true;
        listener.onInterstitialAdReady();
    }

    public void showInterstitialAd()
    {
        if (!loaded)
        {
            listener.onInterstitialAdError("not loaded");
            return;
        }
        loaded = false;
        listener.onInterstitialAdShown();
        listener.onInterstitialAdClosed();
    }

    public void destroy() { loaded = false; }
}

public class ZaprRewardedVideoAdPlugin : MonoBehaviour
{
    IZaprRewardedVideoAdListener listener;
    bool loaded;

    public void enableRuntimePermissionRequest(bool enable) { }
    public void setAdStatusListener(IZaprAdStatusListener statusListener) { }

    public void loadVideoAd(string adUnitId, IZaprRewardedVideoAdListener adListener)
    {
        listener = adListener;
        loaded = true;
        listener.onRewardVideoReady(string.Empty);
    }

    public void showVideoAd()
    {
        if (!loaded)
        {
            listener.onRewardVideoError("not loaded");
            return;
        }
        loaded = false;
        listener.onRewardVideoStarted();
        listener.onRewardVideoGratified("coins", 1);
        listener.onRewardVideoFinished();
        listener.onRewardVideoPlayerClosed();
    }

    public void destroy() { loaded = false; }
}

public class ZaprUiUtils
{
    public void updateUi() { }
}
