/*
 * Checks sign-in, achievements, leaderboard, purchases, an opened push notification and the
 * support links in the Game scene, using the test versions of those libraries. The constructor
 * signs out and empties the recorded achievements and scores before loading the scene, because
 * that platform state is static and Play.Reset does not clear it. Most checks read results through
 * Play.Log, comparing what the code writes to the error stream.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Play Games, purchases, push and the support links, in the Game scene.
/// </summary>
public class ServicesTests
{
    public ServicesTests()
    {
        Play.Reset();
        PlayGamesPlatform.Instance.SignOut();
        PlayGamesPlatform.Instance.achievements.Clear();
        PlayGamesPlatform.Instance.scores.Clear();
        Play.Load("Game");
    }

    static GooglePlayServiceController Gpgs { get { return GooglePlayServiceController.Instance; } }

    [Fact]
    public void ThePlayerIsSignedInASecondAfterStartAndTheLoginButtonHides()
    {
        Assert.NotNull(Play.Find("Button_GPG"));
        // Sign-in lands between frames 40 and 60 after load: at 0.02 s a frame that is between 0.8
        // and 1.2 seconds.
        Play.Frames(40);
        Assert.False(GooglePlayServiceController.IsAuthenticated);
        Play.Frames(20);
        Assert.True(GooglePlayServiceController.IsAuthenticated);
        Assert.Null(Play.Find("Button_GPG"));

        Gpgs.LogOutGPGS(null);
        Assert.False(GooglePlayServiceController.IsAuthenticated);
    }

    [Fact]
    public void TryLoginStopsThePollingAndHidesTheButtonOnSuccess()
    {
        GameObject button = Play.Find("Button_GPG");
        // With the platform activated, TryLogin succeeds at once and hides the button.
        PlayGamesPlatform.Activate();
        button.GetComponent<Button_GPG>().TryLogin();
        Assert.False(button.activeSelf);

        // Shown again, the button stays on through the next frames, so the polling that would hide
        // it has stopped.
        button.SetActive(true);
        Play.Frames(2);
        Assert.True(button.activeSelf);
    }

    [Fact]
    public void RightAnswersReportEveryAchievementTierStrictlyPassed()
    {
        PlayGamesPlatform.Activate().Authenticate(ok => { });
        UI_GAME ui = UI_GAME.Instance;
        // With 49 set, one right answer makes 50, yet only 10 and 20 are expected, so a tier
        // counts only once strictly passed. 60 then gives 61 and adds 50 and 60, and 100 gives 101
        // and adds 100, matching the final score of 101.
        foreach (var step in new[] { (49, "10 20"), (60, "10 20 50 60"), (100, "10 20 50 60 100") })
        {
            PlayerPrefs.SetInt("PuzzleFinished", step.Item1);
            ui.ResetGame();
            // The answer is typed without its spaces, skipping each position whose _indexKeys
            // entry is not 0.
            string answer = GameContentManager.Instance._items[ui._lpz]._answer.Replace(" ", string.Empty);
            for (int i = 0; i < answer.Length; i++)
                if (ui._indexKeys[i] == 0) ui.KeyDown(answer[i].ToString());
            // Each achievement id ends in an underscore and the tier number, which is parsed and
            // sorted for the comparison.
            Assert.Equal(step.Item2, string.Join(" ", PlayGamesPlatform.Instance.achievements.Select(id => int.Parse(id.Substring(id.LastIndexOf('_') + 1))).OrderBy(n => n)));
        }
        Assert.Equal(101, (int)GameController._score);
    }

    [Fact]
    public void AchievementsAndLeaderboardNeedASignedInPlayer()
    {
        // While signed out, showing achievements logs nothing about them, yet the call leaves the
        // player signed in, as the next check shows.
        Assert.DoesNotContain("Achievements", Play.Log(Gpgs.ShowGPGSAchievement));
        Assert.True(GooglePlayServiceController.IsAuthenticated);
        Assert.Contains("Achievements unlocked", Play.Log(((Button_GPGAchievements)Object.FindObjectOfType(typeof(Button_GPGAchievements))).ShowAchievement));

        GameController._score = 7;
        // A submission while signed in logs the score. After logout nothing is logged, and the
        // recorded scores still hold only the 7.
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: 7", Play.Log(Gpgs.SubmitLeaderboard));
        Gpgs.LogOutGPGS(null);
        Assert.Equal("", Play.Log(Gpgs.SubmitLeaderboard));
        Assert.Equal(new long[] { 7 }, PlayGamesPlatform.Instance.scores);
    }

    [Fact]
    public void ASecondControllerAfterASceneLoadRemovesItself()
    {
        // Loading Game again creates a second controller, which removes itself and leaves the
        // first instance and its object in place.
        GooglePlayServiceController first = Gpgs;
        Play.Load("Game");
        Assert.Same(first, Gpgs);
        Assert.Single(Object.FindObjectsOfType(typeof(GooglePlayServiceController)));
        Assert.NotNull(Play.Find("GooglePlayServiceController"));
    }

    [Fact]
    public void PurchasesAreGrantedOnlyWhenTheStorePays()
    {
        var store = (IAPManager)Object.FindObjectOfType(typeof(IAPManager));
        // Until storePaysForTests is set, a purchase logs not paid and grants nothing, and a
        // restore logs nothing.
        Assert.Contains("not paid", Play.Log(() => store.BuyProduct(0)));
        Assert.Equal("", PlayerPrefs.GetString(StringManager.NoAdsPurchased));
        Assert.Equal("", Play.Log(store.RestorePurchase));

        UnityPurchasing.storePaysForTests = true;
        store.BuyProduct(1);
        store.BuyProduct(3);
        // Products 1 and 3 set the 2x and 10x flags while 16x stays 0, and product 4 marks ads as
        // removed.
        Assert.Equal(new[] { 1, 0, 1 }, new[] { PlayerPrefs.GetInt("BUY_2MULTIPLIER"), PlayerPrefs.GetInt("BUY_16MULTIPLIER"), PlayerPrefs.GetInt("BUY_10MULTIPLIER") });
        store.BuyProduct(4);
        Assert.Equal("purchased", PlayerPrefs.GetString(StringManager.NoAdsPurchased));
    }

    [Fact]
    public void AnOpenedNotificationReachesTheGame()
    {
        Assert.Contains("Tebakan baru menunggumu", Play.Log(() => OneSignal.DeliverOpenedNotification("Tebakan baru menunggumu")));
    }

    [Fact]
    public void SupportLinksOpenTheStoreTheMailAndTheForm()
    {
        var support = (SupportManager)Object.FindObjectOfType(typeof(SupportManager));
        // Each link is opened from another scene to show that it returns the game to SCENE_INGAME.
        GameController.Instance.UpdateScene(GAME_SCENE.SCENE_RATE_US);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.tekatekilontong", Play.Log(support.OnRateUs));
        Assert.Equal(GAME_SCENE.SCENE_INGAME, GameController._curScene);
        Assert.Contains("details?id=com.example.tekatekilontong", Play.Log(support.LinkToRatePage));

        GameController.Instance.UpdateScene(GAME_SCENE.SCENE_EXIT);
        string mail = Play.Log(support.KirimEmail);
        // The mail link escapes spaces as %20, never as +, and appends the device id to the body.
        Assert.Contains("OpenURL mailto:support@studio.example?subject=TTS%20LONTONG%20Kritik%20dan%20Saran&body=Ketik%20kritik", mail);
        Assert.Contains("%20UID%3A%20" + SystemInfo.deviceUniqueIdentifier, mail);
        Assert.DoesNotContain("+", mail);
        Assert.Equal(GAME_SCENE.SCENE_INGAME, GameController._curScene);

        foreach (System.Action link in new System.Action[] { support.OnSendEmail, support.SendEmail, support.LinkToKirimTebakan })
        {
            GameController.Instance.UpdateScene(GAME_SCENE.SCENE_EXIT);
            Assert.Contains("OpenURL https://docs.google.com/forms/d/e/YOUR_FORM_ID/viewform", Play.Log(link));
            Assert.Equal(GAME_SCENE.SCENE_INGAME, GameController._curScene);
        }
    }
}
