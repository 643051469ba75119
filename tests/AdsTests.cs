/*
 * Drives the ads test screen and the Game scene against the ad stubs, then checks coins, hints,
 * popups and log text. Static switches such as YouAppi.noFillForTests, MobileAds.noFillForTests
 * and RewardBasedVideoAd.closedEarlyForTests are set before a scene is loaded, because the ads
 * load while the scene comes up. Play.Log runs an action and returns what it logged, and the tests
 * search that text for the strings the stubs and the ad code write. Coin counts are read from
 * on-screen text, and hint counts from labels or GameController's statics.
 */
using com.fenvitix.ads;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using YouAPPiSDK.Api;
using Xunit;

/// <summary>
/// Ads and rewarded videos, through the ads test screen and the Game scene.
/// </summary>
public class AdsTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so Play.Reset runs before every one of them.
    /// </summary>
    public AdsTests()
    {
        Play.Reset();
    }

    /// <summary>
    /// The coin count is the text of the _coinText label, so it is compared as a string.
    /// </summary>
    static string Coins { get { return Play.Find("_coinText").GetComponent<TextMeshProUGUI>().text; } }

    [Fact]
    public void AdsTestScreenPaysCoinsForWatchedAds()
    {
        // A controller made outside any scene reports no rewarded video ready, because no load has
        // run yet.
        Assert.False(new AdsController().IsRewardedVideoReady());
        Play.Load("AdsTesting");
        // Both buttons are usable straight after loading because the stub ads fill at once.
        Assert.True(Play.Find("_interstitialButton").GetComponent<Button>().interactable);
        Assert.True(Play.Find("_rewardedButton").GetComponent<Button>().interactable);
        var screen = (AdsTesting)Object.FindObjectOfType(typeof(AdsTesting));

        // A watched YouAppi rewarded video pays 100 coins, and since the reward arrived no
        // confirmation window appears.
        screen.ShowRewardedVideo();
        Assert.Equal("100", Coins);
        Assert.Null(Play.Find("_confirmationWindow"));
        // Each interstitial adds 10 coins: 100 plus two of them gives 120.
        screen.ShowInterstitial();
        screen.ShowInterstitial();
        Assert.Equal("120", Coins);
        Assert.Contains("shown", Play.Log(screen.ShowBanner));
        Assert.Contains("hidden", Play.Log(screen.HideBanner));
    }

    [Fact]
    public void GoogleServesWhenYouAppiHasNoFill()
    {
        // With YouAppi loads failing, both ad kinds have to come from the Google stubs.
        YouAppi.noFillForTests = true;
        Play.Load("AdsTesting");
        var screen = (AdsTesting)Object.FindObjectOfType(typeof(AdsTesting));

        string log = Play.Log(() => { screen.ShowInterstitial(); screen.ShowRewardedVideo(); });
        Assert.Contains("OPEN INTERSTITIAL ADS", log);
        Assert.Contains("REWARDED VIDEO OPENED", log);
        // The YouAppi stub logs "YouAppi" and the unit's type name on each show, so the absence of
        // that text means no YouAppi unit was shown.
        Assert.DoesNotContain("YouAppi YA", log);
        // 10 for the interstitial plus 100 for the rewarded video.
        Assert.Equal("110", Coins);
    }

    [Fact]
    public void ARewardedVideoClosedBeforeItsRewardGivesNothing()
    {
        YouAppi.noFillForTests = true;
        // The Google video now closes before its reward, so no coins are paid and the confirmation
        // window opens instead.
        RewardBasedVideoAd.closedEarlyForTests = true;
        Play.Load("AdsTesting");
        var screen = (AdsTesting)Object.FindObjectOfType(typeof(AdsTesting));

        Assert.Contains("REWARDED VIDEO CLOSED", Play.Log(screen.ShowRewardedVideo));
        Assert.Equal("0", Coins);
        Assert.NotNull(Play.Find("_confirmationWindow"));
    }

    [Fact]
    public void AdMobControllerStartsEveryNetworkAndHandsBackFinished()
    {
        string log = Play.Log(() => Play.Load("Game"));
        // The Zapr stub itself logs only the data-service start, so the two ready names are logged
        // by the listeners the game hands to the Zapr plugins.
        Assert.Contains("Zapr data service started", log);
        Assert.Contains("onInterstitialAdReady", log);
        Assert.Contains("onRewardVideoReady", log);
        Assert.Contains("REWARDED VIDEO LOADED", log);

        int ready = 0;
        // Counts the ready events from one Google rewarded request. The event is static, so the
        // handler is removed again to keep it from outliving the test.
        EventManager.VideoAdsReadyToPlay count = () => ready++;
        EventManager.onVideoAdsReadyToPlayEvent += count;
        AdMobController.Instance.RequestGoogleRewardedAds();
        EventManager.onVideoAdsReadyToPlayEvent -= count;
        Assert.Equal(1, ready);

        // Both show methods report through a ShowResult callback, and each of the two calls
        // reports Finished.
        var results = new System.Collections.Generic.List<UnityEngine.Advertisements.ShowResult>();
        AdMobController.Instance.ShowVideoAds(results.Add);
        AdMobController.Instance.ShowRewardedAds(results.Add);
        Assert.Equal(new[] { UnityEngine.Advertisements.ShowResult.Finished, UnityEngine.Advertisements.ShowResult.Finished }, results);
    }

    [Fact]
    public void ARewardedVideoRevealsALetterAndTheCoinVideoAddsTenHints()
    {
        Play.Load("Game");
        UI_GAME ui = UI_GAME.Instance;
        ui.ShowDialogAds();
        Assert.True(ui._ShowAdsPopUp.activeSelf);

        // The reward does not land at once. After two frames only the start letter is revealed.
        // The third frame reveals a second letter, closes the popup and makes the video button
        // available again.
        ui.ShowRewardedAd();
        Assert.Equal("videoButtonIdle", ui._videoAnim.state);
        Play.Frames(2);
        Assert.Equal(1, System.Linq.Enumerable.Count(ui._indexKeys, k => k == 1));
        Play.Frames(1);
        Assert.Equal(2, System.Linq.Enumerable.Count(ui._indexKeys, k => k == 1));
        Assert.False(ui._ShowAdsPopUp.activeSelf);
        Assert.Equal("videoButtonAvailable", ui._videoAnim.state);

        // The coin video takes the hints from the starting 50 to 60 within three frames. Raising
        // RewardComplete by hand then adds another 5, which the label shows as 65.
        ui.ShowCoinRewardedAd();
        Play.Frames(3);
        Assert.Equal(60, (int)GameController._hint);
        EventManager.RewardCompleteMethod();
        Assert.Equal("Bantuan : 65", ui._tJumlahHint.text);
    }

    [Fact]
    public void WithNoVideoReadyTheGameSaysSoAndTheNextVideoPaysOnce()
    {
        // Nothing fills, so the video button stays idle and the dialog shows the unavailable popup
        // instead.
        YouAppi.noFillForTests = true;
        MobileAds.noFillForTests = true;
        Play.Load("Game");
        UI_GAME ui = UI_GAME.Instance;
        Assert.Equal("videoButtonIdle", ui._videoAnim.state);

        ui.ShowDialogAds();
        Assert.True(ui._ShowAdsUnavailablePopUp.activeSelf);
        Assert.False(ui._ShowAdsPopUp.activeSelf);
        // The no-video text is hidden first, so its return proves that the coin video failed, and
        // the hints stay at 50.
        ui._videoHintHabisText.SetActive(false);
        ui.ShowCoinRewardedAd();
        Play.Frames(3);
        Assert.True(ui._videoHintHabisText.activeSelf);
        Assert.Equal(50, (int)GameController._hint);

        // Two shows are made with nothing loaded, then a request that fills. The next coin video
        // adds 10 once, reaching 60 rather than 70 or 80, so the failed shows left no reward
        // pending.
        AdMobController.Instance.ShowRewardedAds(ui.VideoAdsCoinComplete);
        AdMobController.Instance.ShowRewardedAds(ui.VideoAdsCoinComplete);
        MobileAds.noFillForTests = false;
        AdMobController.Instance.RequestGoogleRewardedAds();
        ui.ShowCoinRewardedAd();
        Play.Frames(3);
        Assert.Equal(60, (int)GameController._hint);
    }
}
