/*
 * Plays the Game scene through UI_GAME's public methods and reads the results from its fields, the
 * shown texts, GameController's statics and PlayerPrefs. Each test starts from a freshly loaded
 * scene. A riddle is picked by writing its index into _puzzleSequence at the slot named by the
 * saved PuzzlePlayed count and calling ResetGame, which shows the riddle in that slot. Answers are
 * typed through KeyDown only into boxes whose _indexKeys entry is 0, because an entry of 1 marks a
 * letter that is already revealed. The hint counts checked below start from a balance of 50.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing the Game scene: riddle order, layout, answering, skipping, buying a letter, popups and panels.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The scene's UI_GAME as it was after the constructor's load. Tests that load Game again read
    /// UI_GAME.Instance instead.
    /// </summary>
    readonly UI_GAME ui;

    public GameTests()
    {
        Play.Reset();
        Play.Load("Game");
        ui = UI_GAME.Instance;
    }

    /// <summary>
    /// The answer without spaces: "JAM DINDING" gives the ten letters that fill the ten boxes of
    /// riddle 2.
    /// </summary>
    string Answer { get { return GameContentManager.Instance._items[ui._lpz]._answer.Replace(" ", string.Empty); } }

    void Show(int riddle)
    {
        ui._puzzleSequence[PlayerPrefs.GetInt("PuzzlePlayed")] = riddle;
        ui.ResetGame();
    }

    /// <summary>
    /// With no argument each open box gets its right letter. With an argument, every open box gets
    /// that same wrong letter.
    /// </summary>
    void TypeAnswer(char wrongLetter = '\0')
    {
        string answer = Answer;
        for (int i = 0; i < answer.Length; i++)
            if (ui._indexKeys[i] == 0) ui.KeyDown((wrongLetter == '\0' ? answer[i] : wrongLetter).ToString());
    }

    static void Escape()
    {
        Host.PressKey(KeyCode.Escape);
        Play.Frames(1);
    }

    [Fact]
    public void RiddlesFollowAShuffledSequenceFromTheSavedProgressAndWrap()
    {
        // The sequence is a shuffle of all twelve riddle indices, and the shown riddle is the one
        // in the slot for PuzzlePlayed 0.
        Assert.Equal(Enumerable.Range(0, 12), ui._puzzleSequence.OrderBy(i => i));
        Assert.Equal(ui._puzzleSequence[0], ui._lpz);
        Assert.Equal(GameContentManager.Instance._items[ui._lpz]._question, ui._tPertanyaan.text);

        PlayerPrefs.SetInt("PuzzlePlayed", 11);
        ui.ResetGame();
        Assert.Equal(ui._puzzleSequence[11], ui._lpz);
        // Skipping from the last slot, 11, wraps the count to 0 and shows the riddle in slot 0.
        ui.ButtonSkip();
        Assert.Equal(0, PlayerPrefs.GetInt("PuzzlePlayed"));
        Assert.Equal(ui._puzzleSequence[0], ui._lpz);

        PlayerPrefs.SetInt("PuzzlePlayed", 5);
        // 50 + 7 gives 57 hints. After a reload, the saved position 5 and both balances are kept.
        GameController.AddHint(7);
        GameController.AddPoint(2);
        Play.Load("Game");
        Assert.Equal(5, UI_GAME.Instance._pz);
        Assert.Equal("Bantuan : 57", UI_GAME.Instance._tJumlahHint.text);
        Assert.Equal(2, (int)GameController._point);
    }

    [Fact]
    public void AnswerBoxesAreLaidOutInRowsWithTheStartLetterRevealed()
    {
        // Riddle 8 has 19 letters: 14 boxes in a first row at y 0 and 5 in a second row at y
        // -100.8, shrunk to 0.4. Only the letter at index 9 is revealed, as its start letter.
        Show(8);
        Assert.Equal(19, ui._inputBoxList.Count);
        Assert.Equal(Enumerable.Repeat(0f, 14).Concat(Enumerable.Repeat(-100.8f, 5)), ui._inputBoxList.Select(b => b.transform.localPosition.y));
        Assert.Equal(0.4f, ui._inputContainer.localScale.x);
        Assert.Equal("P", ui._inputHintBoxList[9]._tText.text);
        Assert.Equal(new[] { 9 }, Enumerable.Range(0, 19).Where(i => ui._indexKeys[i] == 1));

        // Ten letters scale the hint row to 0.53. Four letters fit at full size, with the letter
        // at index 2 revealed.
        Show(2);
        Assert.Equal(10, ui._inputBoxList.Count);
        Assert.Equal(0.53f, ui._inputContainerHint.localScale.x);
        Show(9);
        Assert.Equal(4, ui._inputBoxList.Count);
        Assert.Equal(1f, ui._inputContainer.localScale.x);
        Assert.Equal("K", ui._inputHintBoxList[2]._tText.text);

        // With a one-riddle table holding the two-letter answer ES, the revealed start letter is
        // its first letter.
        AssetBundleJSONLoader.QuizData = new TextAsset("[{\"Id\": 0, \"ChapterId\": 1, \"Jawaban\": \"ES\", \"Pertanyaan\": \"?\", \"Type Tebakan\": 1, \"Keterangan\": \"\", \"Pengirim\": \"ADMIN\"}]");
        Play.Load("Game");
        Assert.Equal(2, UI_GAME.Instance._inputBoxList.Count);
        Assert.Equal("E", UI_GAME.Instance._inputHintBoxList[0]._tText.text);
    }

    [Fact]
    public void AWrongAnswerShakesAndTheRightOnePaysAndMovesOn()
    {
        int raised = 0;
        EventManager.UpdateUICurrency count = () => raised++;
        EventManager.onUpdateUICurrencyEvent += count;
        try
        {
            Show(0);
            // Every open box gets X, so the answer is wrong, and the wrong letters are deleted
            // before the right ones go in.
            TypeAnswer('X');
            Assert.Equal("LontongSalah", ui._lontongAnim.state);
            Assert.Equal("WrongAnswer", ui._animWrong.state);
            for (int i = 0; i < 6; i++) ui.KeyDownDelete();

            TypeAnswer();
            Assert.Equal("LontongBenar", ui._lontongAnim.state);
            Assert.True(ui._keteranganBox.activeSelf);
            // The right answer raises the hints by 3 (50 to 53) and the points by 1. It counts one
            // finished riddle, marks riddle 0 as played and moves PuzzlePlayed on to 1, and the
            // currency event fires twice along the way.
            Assert.Equal(new[] { 53, 1, 1, 1, 1, 1 }, new[] { PlayerPrefs.GetInt("save_hint"), PlayerPrefs.GetInt("save_point"), PlayerPrefs.GetInt("PuzzleFinished"), PlayerPrefs.GetInt("save_puzzlePlayed_0"), PlayerPrefs.GetInt("PuzzleAlreadyPlayed0"), PlayerPrefs.GetInt("PuzzlePlayed") });
            Assert.Equal(2, raised);
            Assert.Equal("Bantuan : 53", ui._tJumlahHint.text);
        }
        finally { EventManager.onUpdateUICurrencyEvent -= count; }

        // Moving on shows the riddle in slot 1 and closes the explanation, while the review popup
        // stays shut.
        ui.ButtonLanjutaja();
        Assert.Equal(ui._puzzleSequence[1], ui._lpz);
        Assert.False(ui._keteranganBox.activeSelf);
        Assert.False(ui._ShowReview.activeSelf);

        // With _kirimTebakan set to 5, moving on after the next answer opens the review popup.
        ui._kirimTebakan = 5;
        TypeAnswer();
        ui.ButtonLanjutaja();
        Assert.True(ui._ShowReview.activeSelf);
    }

    [Fact]
    public void TypingStepsOverRevealedLettersAndDeletingKeepsThem()
    {
        // In riddle 2 the third letter, M, is revealed, so typing J and A fills three boxes and
        // leaves the cursor at 3.
        Show(2);
        ui.KeyDown("J");
        ui.KeyDown("A");
        Assert.Equal("JAM", ui._tAnswer.text);
        Assert.Equal(3, ui._cursor);

        // One delete clears A and steps the cursor back over the revealed M to 1. M stays in its
        // box, and the answer text holds only J.
        ui.KeyDownDelete();
        Assert.Equal("J", ui._tAnswer.text);
        Assert.Equal(new[] { "J", "", "M" }, ui._inputBoxList.Take(3).Select(b => b._tText.text));
        Assert.Equal(1, ui._cursor);
    }

    [Fact]
    public void MoreRightAnswersThanRiddlesKeepTheGameGoing()
    {
        // Fourteen right answers over twelve riddles: the finished count keeps rising to 14, each
        // answered riddle is marked as played, and PuzzlePlayed wraps to 14 - 12 = 2.
        for (int i = 1; i <= 14; i++)
        {
            int riddle = ui._lpz;
            TypeAnswer();
            Assert.Equal(i, PlayerPrefs.GetInt("PuzzleFinished"));
            Assert.True(GameContentManager.Instance._items[riddle]._puzzlePlayed > 0);
            ui.ButtonLanjutaja();
        }
        Assert.Equal(2, PlayerPrefs.GetInt("PuzzlePlayed"));
    }

    [Fact]
    public void SkippingMovesOnAndShowsAnInterstitialEveryFewSkips()
    {
        // _videoOnSkip starts at 3 or 4, and the interstitial comes on that skip. The YouAppi stub
        // logs "YAInterstitialAd shown" when one is shown.
        int first = ui._videoOnSkip;
        Assert.InRange(first, 3, 4);
        int riddle = ui._lpz;
        // The first _videoOnSkip - 1 skips show no interstitial. They mark the first skipped
        // riddle as already played and advance PuzzlePlayed by one each.
        string log = Play.Log(() => { for (int i = 1; i < first; i++) ui.ButtonSkip(); });
        Assert.DoesNotContain("YAInterstitialAd shown", log);
        Assert.Equal(1, PlayerPrefs.GetInt("PuzzleAlreadyPlayed" + riddle));
        Assert.Equal(first - 1, PlayerPrefs.GetInt("PuzzlePlayed"));

        log = Play.Log(() => ui.ButtonSkip());
        Assert.Contains("YAInterstitialAd shown", log);
        // After the ad, the threshold is set again, now to 4 or 5.
        Assert.InRange(ui._videoOnSkip, 4, 5);
    }

    [Fact]
    public void BuyingALetterCostsFiveHintsAndTheLastOneSolves()
    {
        // Riddle 9 has four letters, one of them revealed. Each bought letter costs 5 hints, so
        // the first buy takes 50 to 45 and reveals a second letter.
        Show(9);
        ui.ShowDialogUseCoinForHint();
        Assert.True(ui._ShowUseCoinPopUp.activeSelf);
        ui.UseCoinForHint();
        Assert.False(ui._ShowUseCoinPopUp.activeSelf);
        Assert.Equal(2, ui._indexKeys.Count(k => k == 1));
        Assert.Equal("Bantuan : 45", ui._tJumlahHint.text);

        // The last two buys reveal every letter, which counts as solving the riddle.
        ui.UseCoinForHint();
        ui.UseCoinForHint();
        Assert.Equal("LontongBenar", ui._lontongAnim.state);
        Assert.Equal(1, PlayerPrefs.GetInt("PuzzleFinished"));

        ui.ButtonLanjutaja();
        // Sets the balance to exactly 4, one short of the price. The buy then opens the
        // insufficient-coin popup and changes neither the hints nor the revealed letters.
        GameController.AddHint(4 - GameController._hint);
        ui.UseCoinForHint();
        Assert.True(ui._ShowInsufficientCoin.activeSelf);
        Assert.Equal(4, (int)GameController._hint);
        Assert.Equal(1, ui._indexKeys.Count(k => k == 1));
    }

    [Fact]
    public void EscapeClosesPopupsOrAsksToExit()
    {
        // A single Escape closes both open popups without opening the exit dialog. Only a second
        // Escape, with nothing open, asks to exit.
        ui.ShowReview();
        ui.ShowDialogUseCoinForHint();
        Escape();
        Assert.False(ui._ShowReview.activeSelf || ui._ShowUseCoinPopUp.activeSelf || ui._ShowExitInGamePopUp.activeSelf);
        Escape();
        Assert.True(ui._ShowExitInGamePopUp.activeSelf);

        // Opening the shop closes the exit dialog, and Escape then closes the shop.
        ui.OpenShop();
        Assert.False(ui._ShowExitInGamePopUp.activeSelf);
        Assert.True(UIGameManager.Instance._UIShopScreen.activeSelf);
        Escape();
        Assert.False(UIGameManager.Instance._UIShopScreen.activeSelf);

        // ExitGame is detected by Application.quitting being raised.
        bool quit = false;
        System.Action quitting = () => quit = true;
        Application.quitting += quitting;
        ui.ExitGame();
        Application.quitting -= quitting;
        Assert.True(quit);
    }

    [Fact]
    public void PopupsOpenAndClose()
    {
        // Each entry pairs a show method and a hide method with the popup they toggle.
        var popups = new (System.Action show, System.Action hide, GameObject popup)[]
        {
            (ui.ShowReview, ui.HideReview, ui._ShowReview),
            (ui.ShowSendTebakan, ui.HideKirimTebakan, ui._ShowKirimTebakan),
            (ui.ShowExitDialog, ui.HideExitDialog, ui._ShowExitInGamePopUp),
            (ui.OpenShop, ui.HideShop, UIGameManager.Instance._UIShopScreen),
        };
        foreach (var p in popups)
        {
            p.show();
            Assert.True(p.popup.activeSelf);
            p.hide();
            Assert.False(p.popup.activeSelf);
        }
    }

    [Fact]
    public void SceneChangesSwapPanelsAndEveryThirdRequestsAnInterstitial()
    {
        // Rate-us and exit each swap out the in-game buttons and headers, and neither requests an
        // interstitial. The next change, back to the game, is the third, and it logs an
        // interstitial load.
        string log = Play.Log(() =>
        {
            GameController.Instance.UpdateScene(GAME_SCENE.SCENE_RATE_US);
            Assert.True(ui._goRateUs.activeSelf && !ui._buttons.activeSelf && !ui._contentHeaders.activeSelf);
            GameController.Instance.UpdateScene(GAME_SCENE.SCENE_EXIT);
            Assert.True(ui._goExitGame.activeSelf && !ui._goRateUs.activeSelf);
        });
        Assert.DoesNotContain("INTERSTITIAL ADS LOADED", log);
        log = Play.Log(() => GameController.Instance.UpdateScene(GAME_SCENE.SCENE_INGAME));
        Assert.True(ui._buttons.activeSelf && ui._contentHeaders.activeSelf && !ui._goExitGame.activeSelf);
        Assert.Contains("INTERSTITIAL ADS LOADED", log);

        // Going back to the stage menu leads to the title scene, and going back to stage selection
        // leads to the stage menu. MauKeluarGame and BukaShop then leave the scene there with the
        // skip button hidden.
        ui.ButtonBackToStageMenu();
        Assert.Equal(GAME_SCENE.SCENE_TITLE, GameController._curScene);
        ui.BackToStageSelection();
        Assert.Equal(GAME_SCENE.SCENE_STAGE_MENU, GameController._curScene);
        ui.MauKeluarGame();
        ui.BukaShop();
        Assert.Equal(GAME_SCENE.SCENE_STAGE_MENU, GameController._curScene);
        Assert.False(ui._buttonSkip.activeSelf);
    }

    [Fact]
    public void LontongWearsACostumeAndActsUpWhenIdle()
    {
        // The costume skin is named after one of the KOSTUM_TIPE values.
        Assert.Contains(ui._lontongSpine.skeleton.skin, System.Enum.GetNames(typeof(KOSTUM_TIPE)));
        Animator spine = ui._lontongSpine.GetComponent<Animator>();
        // After 59 idle seconds nothing has triggered. Within two more seconds the Animator gets
        // triggerAksi, with aksiLucu set to 0 or 1.
        Play.Frames(59, 1f);
        Assert.Equal(string.Empty, spine.state);
        Play.Frames(2, 1f);
        Assert.Equal("triggerAksi", spine.state);
        Assert.InRange(spine.GetInteger("aksiLucu"), 0, 1);
    }
}
