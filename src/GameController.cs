/*
 * Holds game-wide state in static fields and ties scene changes to ads. The static fields cover
 * the selected chapter, stage and puzzle, the hint and point currency, the score, the current and
 * previous scene, and the game mode. UpdateScene records the previous scene and raises the
 * scene-change event, and the handler here, subscribed only while the component is enabled, asks
 * for a banner and counts changes toward an interstitial. AddHint and AddPoint change the
 * currency, save it through SaveDataManager and raise the currency event so the UI can refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameController : MonoBehaviour
{
    public static int _chapterSelect = 1;
    public static string _chapterName = string.Empty;
    public static int _StageSelect = 1;
    public static int _puzzleSelectId = 1;
    public static AdMobController AdMobController;
    public AdMobController _AdMobController;
    private InterstitialAd _interstitial;


    /// <summary>
    /// ObscuredInt from the anti-cheat package keeps the value obscured in memory while still
    /// supporting int-style arithmetic and comparison.
    /// </summary>
    public static ObscuredInt _hint = 50;
    public static ObscuredInt _point = 0;

    public static GAME_SCENE _curScene = GAME_SCENE.SCENE_INGAME;
    public static GAME_SCENE _prevScene = GAME_SCENE.SCENE_INGAME;

    public static GAME_MODE _curGameMode = GAME_MODE.CASUAL;

    private static bool requiresUserPrivacyConsent = false;

    /// <summary>
    /// Counts scene changes between interstitial requests.
    /// </summary>
    public int _interstitialCounter;
    public static ObscuredInt _score = 0;
    public static GameController Instance;

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        RequestBanner();
        PushNotif();

        // The consent requirement is applied before StartInit so that it is already in force when
        // OneSignal initializes.
        OneSignal.SetRequiresUserPrivacyConsent(requiresUserPrivacyConsent);
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID")
        .HandleNotificationOpened(HandleNotificationOpened)
        .EndInit();
    }

    static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        Debug.Log(result.notification.payload.body);
    }

    void OnEnable()
    {
        EventManager.onChangeGameSceneEvent += EventManager_onChangeGameSceneEvent;
    }

    void OnDisable()
    {
        EventManager.onChangeGameSceneEvent -= EventManager_onChangeGameSceneEvent;
    }

    public void UpdateScene(GAME_SCENE scene)
    {
        // The current scene is copied to _prevScene before it is overwritten, so _prevScene holds
        // the scene being left.
        _prevScene = _curScene;
        _curScene = scene;
        EventManager.ChangeGameSceneMethod(_curScene);
    }

    private void EventManager_onChangeGameSceneEvent(GAME_SCENE gameScene)
    {
        RequestBanner();
        // Starting from 0, the counter goes 1, 2, 3, and on 3 it resets and requests an
        // interstitial, so one is requested on every third scene change.
        _interstitialCounter++;
        if (_interstitialCounter > 2)
        {
            _interstitialCounter = 0;
            RequestInterstitial();
        }
    }

    public void RequestBanner()
    {

    }

    public void RequestInterstitial()
    {
        _AdMobController.RequestInterstitial();
    }

    /// <summary>
    /// Every change is saved at once and announced, so listeners of onUpdateUICurrencyEvent see the
    /// new total.
    /// </summary>
    public static void AddHint(int value)
    {
        _hint += value;
        SaveDataManager.SaveHint();
        EventManager.UpdateUICurrencyMethod();
    }

    public static void AddPoint(int value)
    {
        _point += value;
        SaveDataManager.SavePoint();
        EventManager.UpdateUICurrencyMethod();
    }

    public void PushNotif()
    {
    }
}
