/*
 * Register names four scene builders. Each builder makes its GameObjects under inactive roots,
 * puts components on them and fills their fields, some directly and the private ones through Set
 * by reflection. Only then are the roots activated, so each component's Awake sees its fields
 * already set. Root, Child, Add, Label and Popup are the shared helpers; Game collects its roots
 * in a list to activate them together at the end.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using com.fenvitix.ads;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built as Unity loads them: GameObjects named after the field each fills, built inactive, their
/// fields set (private [SerializeField] ones too), then activated.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Where the quiz bundle and the riddle form are hosted: the WEB_HOST setting, by default the web host stand-in.
    /// </summary>
    public static string WebHost
    {
        // The variable is read on every access, so builders use its value at the time they run;
        // unset, it falls back to the local default.
        get { return Environment.GetEnvironmentVariable("WEB_HOST") ?? "http://127.0.0.1:8080"; }
    }

    public static void Register()
    {
        // These names are the ones LoadScene and NextSceneName ask for, so "Game" must match the
        // loader's next scene.
        Host.RegisterScene("Permission", Permission);
        Host.RegisterScene("Loading", Loading);
        Host.RegisterScene("Game", Game);
        Host.RegisterScene("AdsTesting", AdsTesting);
    }

    public static void Permission()
    {
        // The canvas stays inactive until the end, so PermissionController wakes with both of its
        // objects assigned.
        GameObject canvas = Root("Canvas");
        PermissionController controller = Add<PermissionController>("PermissionController", canvas);
        // Label returns a Text component; the controller keeps its GameObject.
        controller._disclaimer = Label("_disclaimer", canvas, "Izinkan penyimpanan, lokasi, telepon dan mikrofon supaya game bisa jalan.").gameObject;
        controller.goToSettingsBtn = Label("goToSettingsBtn", canvas, "Buka Pengaturan").gameObject;
        canvas.SetActive(true);
    }

    public static void Loading()
    {
        GameObject canvas = Root("Canvas");
        AssetBundleJSONLoader loader = Add<AssetBundleJSONLoader>("AssetBundleJSONLoader", canvas);
        // The manifest and bundle addresses are both built from WebHost, e.g. WebHost +
        // "/quiz.bundle".
        loader.AndroidAssetBundleSetting = new AssetBundleURLSetting { ManifestURL = WebHost + "/quiz.manifest", AssetURL = WebHost + "/quiz.bundle" };
        // assetName is not public, so it is set through reflection.
        Set(loader, "assetName", "ttsLontongData");
        loader.DefaultQuizText = Resources.Load<TextAsset>("Database/ttsLontongData");
        loader.NextSceneName = "Game";
        LoadingTextAnimation animation = Add<LoadingTextAnimation>("LoadingTextAnimation", canvas);
        // BaseText is read before activation, so the label starts with the value the field holds
        // on construction.
        animation.LoadingText = Label("LoadingText", animation.gameObject, animation.BaseText);
        canvas.SetActive(true);
    }

    public static void Game()
    {
        // The static form address is set before anything in the scene is built.
        KirimTebakanController.formUri = WebHost + "/forms/d/e/YOUR_FORM_ID/formResponse";

        // Every root made with this list is activated together at the end, so no manager wakes
        // before all fields in the scene are set.
        var roots = new List<GameObject>();
        GameController gameController = Manager<GameController>(roots);
        AdMobController adMob = Manager<AdMobController>(roots);
        // _adsController is not public and is set through reflection.
        Set(adMob, "_adsController", NewAdsController());
        adMob.zaprInterstitialId = "YOUR_ZAPR_INTERSTITIAL_ID";
        adMob.zaprRewardedVideoAdsId = "YOUR_ZAPR_REWARDED_VIDEO_ID";
        gameController._AdMobController = adMob;
        // Activation follows list order, so these managers wake in the order they are added here,
        // all before the canvas.
        Manager<SaveDataManager>(roots);
        Manager<GameContentManager>(roots);
        Manager<ContentManager>(roots);
        Manager<GooglePlayServiceController>(roots);
        Manager<IAPManager>(roots);
        Manager<SupportManager>(roots);

        // The canvas is added to roots last, so the UI wakes after every manager.
        GameObject canvas = Root("Canvas", roots);
        UIGameManager uiManager = Add<UIGameManager>("UIGameManager", canvas);
        MiscManager misc = Add<MiscManager>("MiscManager", canvas);
        misc.isFPS = true;
        // The FPS label starts empty.
        misc.fpsLabel = Label("fpsLabel", misc.gameObject, string.Empty);

        UI_GAME ui = Add<UI_GAME>("UI_GAME", canvas);
        GameObject game = ui.gameObject;
        ui._contentHeaders = Child("_contentHeaders", game);
        ui._tstage = Label("_tstage", ui._contentHeaders, string.Empty);
        ui._tJumlahHint = Label("_tJumlahHint", ui._contentHeaders, string.Empty);
        ui._tHint = Label("_tHint", ui._contentHeaders, string.Empty);
        ui._lontongSpine = Add<SkeletonAnimator>("_lontongSpine", game);
        // The Spine animator's object also gets a Unity Animator.
        ui._lontongSpine.gameObject.AddComponent<Animator>();
        ui._lontongAnim = Add<Animator>("_lontongAnim", game);
        ui._tPertanyaan = Label("_tPertanyaan", game, string.Empty);
        ui._tPengirim = Label("_tPengirim", game, string.Empty);
        ui._gambarTebakan = Add<Image>("_gambarTebakan", game);
        ui._inputContainer = Child("_inputContainer", game).transform;
        ui._inputContainerHint = Child("_inputContainerHint", game).transform;
        ui._tAnswer = Label("_tAnswer", game, string.Empty);
        ui._animWrong = Add<Animator>("_animWrong", game);
        ui._keteranganBox = Child("_keteranganBox", game);
        ui._tKeterangan = Label("_tKeterangan", ui._keteranganBox, string.Empty);

        ui._buttons = Child("_buttons", game);
        ui._buttonSkip = Label("_buttonSkip", ui._buttons, "Lewati").gameObject;
        ui._videoButton = Add<Image>("_videoButton", ui._buttons);
        ui._videoAnim = Add<Animator>("_videoAnim", ui._videoButton.gameObject);
        ui._videoHintHabisText = Label("_videoHintHabisText", ui._buttons, "Video bantuan habis, coba lagi nanti").gameObject;
        ui._hintAnim = Add<Animator>("_hintAnim", ui._buttons);
        ui._hintAnimation = Add<Animator>("_hintAnimation", ui._buttons);
        Add<Button_GPG>("Button_GPG", ui._buttons);
        Add<Button_GPGAchievements>("Button_GPGAchievements", ui._buttons);
        ui._goRateUs = Label("_goRateUs", game, "Beri kami bintang 5 di Play Store").gameObject;
        ui._goExitGame = Label("_goExitGame", game, "Sampai jumpa lagi!").gameObject;
        ui._goOptionsGame = Child("_goOptionsGame", game);

        // Popups are inactive children of an object that will be active, so they stay hidden until
        // something activates them.
        ui._ShowAdsPopUp = Popup("_ShowAdsPopUp", game, "Tonton video untuk membuka satu huruf?");
        ui._ShowUseCoinPopUp = Popup("_ShowUseCoinPopUp", game, "Pakai 5 bantuan untuk membuka satu huruf?");
        ui._ShowAdsUnavailablePopUp = Popup("_ShowAdsUnavailablePopUp", game, "Video belum tersedia");
        ui._ShowInsufficientCoin = Popup("_ShowInsufficientCoin", game, "Bantuanmu tidak cukup");
        ui._ShowExitInGamePopUp = Popup("_ShowExitInGamePopUp", game, "Yakin mau keluar?");
        ui._ShowReview = Popup("_ShowReview", game, "Suka game ini? Beri kami ulasan");
        ui._ShowKirimTebakan = Popup("_ShowKirimTebakan", game, "Kirim tebakanmu");
        // The send form sits inside its popup, so its input fields and button show only while that
        // popup is active.
        View_KirimTebakan view = Add<View_KirimTebakan>("View_KirimTebakan", ui._ShowKirimTebakan);
        view.Nama = Add<TMP_InputField>("Nama", view.gameObject);
        view.Soal = Add<TMP_InputField>("Soal", view.gameObject);
        view.Jawaban = Add<TMP_InputField>("Jawaban", view.gameObject);
        view.Alasan = Add<TMP_InputField>("Alasan", view.gameObject);
        view.Button_KirimTebakan = Add<Button>("Button_KirimTebakan", view.gameObject);
        // A fresh event is made here; when the view raises it, ui.HideKirimTebakan runs.
        view.onTebakanSuksesDikirim = new UnityEngine.Events.UnityEvent();
        view.onTebakanSuksesDikirim.AddListener(ui.HideKirimTebakan);

        UIChapterSelect chapters = Add<UIChapterSelect>("UIChapterSelect", canvas);
        chapters._tLevel = Label("_tLevel", chapters.gameObject, string.Empty);
        chapters._tInGameLevel = Label("_tInGameLevel", chapters.gameObject, string.Empty);
        chapters._stageButton = Add<StageButton>("_stageButton", chapters.gameObject);
        // The stage button template starts with _isUnlocked set to 1.
        chapters._stageButton._isUnlocked = 1;
        chapters._stageButton._buttonImage = Add<Image>("_buttonImage", chapters._stageButton.gameObject);
        chapters._stageButton._contentImage = Add<Image>("_contentImage", chapters._stageButton.gameObject);
        chapters._stageButton._starImage = Add<Image>("_starImage", chapters._stageButton.gameObject);
        // The shop screen is an inactive popup under the canvas, held by UIGameManager.
        uiManager._UIShopScreen = Popup("_UIShopScreen", canvas, "Toko");

        // Roots made without the list are never activated here, so these prefabs stay inactive.
        ui._inputBoxPrefab = InputBox("_inputBoxPrefab", false);
        ui._inputHintBoxPrefab = InputBox("_inputHintBoxPrefab", true);
        // The icon prefab is a root of its own with a TebakIconItem and a SpriteRenderer.
        ui._iconItemPrefab = Root("_iconItemPrefab").AddComponent<TebakIconItem>();
        ui._iconItemPrefab.gameObject.AddComponent<SpriteRenderer>();

        // Activating each root runs Awake on its active components, in the order the roots were
        // added.
        foreach (GameObject root in roots) root.SetActive(true);
    }

    public static void AdsTesting()
    {
        GameObject canvas = Root("Canvas");
        AdsTesting testing = Add<AdsTesting>("AdsTesting", canvas);
        Set(testing, "_adsController", NewAdsController());
        Set(testing, "_coinText", Add<TextMeshProUGUI>("_coinText", canvas));
        // Each pair is a private field name and its label text; each button is a labelled object
        // with a Button added.
        foreach (var (button, text) in new[] { ("_interstitialButton", "Interstitial"), ("_rewardedButton", "Rewarded Video") })
        {
            Button off = Label(button, canvas, text).gameObject.AddComponent<Button>();
            // Both ad buttons start unpressable.
            off.interactable = false;
            Set(testing, button, off);
        }
        Set(testing, "_confirmationWindow", Label("_confirmationWindow", canvas, "Tonton video untuk 100 koin?").gameObject);
        canvas.SetActive(true);
    }

    static AdsController NewAdsController()
    {
        // AdsController is made with new, not added to a GameObject; only its two private platform
        // settings are set.
        var controller = new AdsController();
        Set(controller, "_androidAdsId", NewAdsSetting("ANDROID"));
        Set(controller, "_iosAdsId", NewAdsSetting("IOS"));
        return controller;
    }

    static AdsSetting NewAdsSetting(string platform)
    {
        // For platform "ANDROID", "_bannerID" drops its underscore and is upper-cased, giving
        // "YOUR_ANDROID_BANNERID".
        AdsSetting setting = ScriptableObject.CreateInstance<AdsSetting>();
        foreach (string id in new[] { "_appID", "_bannerID", "_interstitialID", "_rewardedID" })
            Set(setting, id, "YOUR_" + platform + "_" + id.Substring(1).ToUpper());
        return setting;
    }

    static InputTextClass InputBox(string name, bool isHint)
    {
        // Text and Image sit on the same inactive root as InputTextClass; isHint is what marks the
        // hint prefab apart.
        InputTextClass box = Root(name).AddComponent<InputTextClass>();
        box._tText = box.gameObject.AddComponent<Text>();
        box._answerBox = box.gameObject.AddComponent<Image>();
        box._isHint = isHint;
        return box;
    }

    /// <summary>
    /// An inactive root; the prefabs stay so, and only their copies become active.
    /// </summary>
    static GameObject Root(string name, List<GameObject> roots = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        // Without a list, nothing in this class activates the root.
        if (roots != null) roots.Add(go);
        return go;
    }

    static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        // A child is active itself, so it shows as soon as its root becomes active.
        go.transform.SetParent(parent.transform);
        return go;
    }

    static T Manager<T>(List<GameObject> roots) where T : Component, new()
    {
        // The manager's root is named after its type, e.g. "GameController".
        return Root(typeof(T).Name, roots).AddComponent<T>();
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        return Child(name, parent).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static GameObject Popup(string name, GameObject parent, string text)
    {
        GameObject popup = Label(name, parent, text).gameObject;
        // Only the popup object itself is turned off; its children keep their own active flag.
        popup.SetActive(false);
        return popup;
    }

    static void Set(object target, string field, object value)
    {
        // Public and private instance fields of the target's runtime type are found; a name that
        // does not match makes GetField return null, and the call then throws
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
