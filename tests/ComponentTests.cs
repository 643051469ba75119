/*
 * Builds single components by hand on fresh GameObjects, or loads the Game scene where a component
 * acts through GameController and UI_GAME, then checks the fields and statics each one sets.
 * Frame-driven parts are advanced with Play.Frames, which takes a frame count and, where timing
 * matters, a frame length in seconds. Key input goes in through Host.PressKey before those frames
 * run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The stage button, the chapter select and the small components.
/// </summary>
public class ComponentTests
{
    /// <summary>
    /// A fresh test instance per test means Play.Reset runs before each one.
    /// </summary>
    public ComponentTests()
    {
        Play.Reset();
    }

    /// <summary>
    /// Wires the three images a StageButton reads. The content image sits on its own GameObject, so
    /// its transform scale can be checked apart from the button's.
    /// </summary>
    static StageButton NewStageButton()
    {
        var go = new GameObject("_stageButton");
        StageButton button = go.AddComponent<StageButton>();
        button._buttonImage = go.AddComponent<Image>();
        button._contentImage = new GameObject("_contentImage").AddComponent<Image>();
        button._starImage = go.AddComponent<Image>();
        return button;
    }

    [Fact]
    public void StageButtonShowsSolvedAndLockedStages()
    {
        StageButton button = NewStageButton();
        // The arguments are chapter, stage, stage id, complete and unlocked, in that order, as the
        // next assertion reads them back. The sprite is looked up by the file name without its
        // .png extension.
        button.SetContent(2, 5, 7, 1, 1, "anjing1.png");
        Assert.Equal(new[] { 2, 5, 7, 1, 1 }, new[] { button._chapter, button._stage, button._stageId, button._isComplete, button._isUnlocked });
        Assert.Equal("anjing1", button._contentImage.sprite.name);
        // A complete, unlocked stage shows the star, a gold button (251, 190, 4 out of 255) and
        // full-colour content at twice its scale.
        Assert.True(button._starImage.enabled);
        Assert.Equal(new Color(251f / 255f, 190f / 255f, 4f / 255f), button._buttonImage.color);
        Assert.Equal(Color.white, button._contentImage.color);
        Assert.Equal(2f, button._contentImage.transform.localScale.x);

        // This stage is complete but locked, and its picture is not found. It gets no sprite, no
        // star, a white button and grey content, so being locked outweighs being complete.
        button.SetContent(2, 6, 8, 1, 0, "tidakada.png");
        Assert.Null(button._contentImage.sprite);
        Assert.False(button._starImage.enabled);
        Assert.Equal(Color.white, button._buttonImage.color);
        Assert.Equal(new Color(.5f, .5f, .5f), button._contentImage.color);
        // Pressing a locked button leaves the selected puzzle at 1.
        button.ButtonPressed();
        Assert.Equal(1, GameController._puzzleSelectId);
    }

    [Fact]
    public void StageButtonStartsItsStageOnlyWhenUnlocked()
    {
        // Game is loaded because an unlocked press starts play through GameController and UI_GAME.
        Play.Load("Game");
        StageButton button = NewStageButton();
        button._stage = 4;
        button._stageId = 9;
        button.ButtonPressed();
        Assert.Equal(1, GameController._puzzleSelectId);

        // Once unlocked, the press copies stage 4 and stage id 9 into GameController, switches to
        // casual mode and shows the in-game buttons.
        button._isUnlocked = 1;
        button.ButtonPressed();
        Assert.Equal(new[] { 4, 9 }, new[] { GameController._StageSelect, GameController._puzzleSelectId });
        Assert.Equal(GAME_MODE.CASUAL, GameController._curGameMode);
        Assert.True(UI_GAME.Instance._buttons.activeSelf);

        ((UIChapterSelect)Object.FindObjectOfType(typeof(UIChapterSelect))).BackButton();
        // The chapter select's back button returns to the title scene.
        Assert.Equal(GAME_SCENE.SCENE_TITLE, GameController._curScene);
    }

    [Fact]
    public void FpsLabelUpdatesFourTimesASecond()
    {
        var go = new GameObject("MiscManager");
        MiscManager misc = go.AddComponent<MiscManager>();
        misc.fpsLabel = go.AddComponent<Text>();
        // Twenty frames of 1/16 s with the counter off leave the label empty.
        Play.Frames(20, 0.0625f);
        Assert.Equal(string.Empty, misc.fpsLabel.text);

        misc.isFPS = true;
        // Four frames make exactly a quarter second, and nothing is written yet. The fifth frame
        // writes 1 / 0.0625 = 16 frames per second with two decimals. The 1.25 s that ran while
        // the counter was off does not carry over, or the first frame after switching it on would
        // already write.
        Play.Frames(4, 0.0625f);
        Assert.Equal(string.Empty, misc.fpsLabel.text);
        Play.Frames(1, 0.0625f);
        Assert.Equal("FPS: 16.00", misc.fpsLabel.text);
    }

    [Fact]
    public void BackButtonClicksTheRegisteredButtonWhenItIsActiveAndEnabled()
    {
        var go = new GameObject("AndroidBackButtonHandler");
        AndroidBackButtonHandler handler = go.AddComponent<AndroidBackButtonHandler>();
        Button button = new GameObject("Button").AddComponent<Button>();
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);
        handler.RegisterActionButton(button);

        // The press is answered within two frames by one click on the registered button.
        Host.PressKey(KeyCode.Escape);
        Play.Frames(2);
        Assert.Equal(1, clicks);

        // A disabled button, and then an inactive GameObject, each take an Escape press without a
        // click, so the count stays 1.
        button.enabled = false;
        Host.PressKey(KeyCode.Escape);
        Play.Frames(1);
        button.enabled = true;
        button.gameObject.SetActive(false);
        Host.PressKey(KeyCode.Escape);
        Play.Frames(1);
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void ResourceDictionaryCachesByPathAMissingOneToo()
    {
        // A second load of the same path returns the very same object from the cache.
        TextAsset table = ResourceDictionary.Load<TextAsset>("Database/ChapterData");
        Assert.Same(table, ResourceDictionary.Load<TextAsset>("Database/ChapterData"));
        // The file is written only after the miss for this path has been cached, so the second
        // load still gives null. The finally block deletes the file so that it is not there for
        // later runs.
        string later = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources/Database/Later.json");
        Assert.Null(ResourceDictionary.Load<TextAsset>("Database/Later"));
        System.IO.File.WriteAllText(later, "[]");
        try { Assert.Null(ResourceDictionary.Load<TextAsset>("Database/Later")); }
        finally { System.IO.File.Delete(later); }
    }

    [Fact]
    public void TebakIconItemTakesItsSpriteRenderer()
    {
        // The GameObject is inactive while both components are added. The item's start-up
        // therefore runs only on activation, when the SpriteRenderer already exists.
        var go = new GameObject("TebakIcon");
        go.SetActive(false);
        SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
        TebakIconItem item = go.AddComponent<TebakIconItem>();
        go.SetActive(true);
        Assert.Same(sprite, item._sprite);
    }

    [Fact]
    public void EventManagerReachesSubscribersAndIsQuietWithoutThem()
    {
        // With no subscribers these raises must return without throwing.
        EventManager.ChangeGameSceneMethod(GAME_SCENE.SCENE_SHOP);
        EventManager.RewardCompleteMethod();
        EventManager.AdmobVideoAdsFailedMethod();

        var scenes = new System.Collections.Generic.List<GAME_SCENE>();
        // The handler is removed after one raise, and the list holds exactly that one scene.
        EventManager.ChangeGameScene record = scenes.Add;
        EventManager.onChangeGameSceneEvent += record;
        EventManager.ChangeGameSceneMethod(GAME_SCENE.SCENE_SHOP);
        EventManager.onChangeGameSceneEvent -= record;
        Assert.Equal(new[] { GAME_SCENE.SCENE_SHOP }, scenes);
    }
}
