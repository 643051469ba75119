/*
 * Gates entry to the game on four Android runtime permissions: external storage writing, coarse
 * location, phone state and audio recording. Start checks them and loads the next scene at once if
 * all are granted or the device predates runtime permissions. Otherwise it shows a disclaimer and
 * a settings button. ButtonPressed calls First, which records in PlayerPrefs that a request was
 * made and starts a coroutine that asks for whatever still needs asking, then loads the scene
 * whatever the answer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PermissionController : MonoBehaviour {

    private int disclaimerCount = 0;
    public GameObject _disclaimer;
    public GameObject goToSettingsBtn;
    void Awake () {
    }
    void InitElephant () {
    }

    void Start () {
        InitElephant ();
        AskPermission ();
    }

    public void ButtonPressed () {
        First ();
    }

    void InitGame () {
        // Loads the scene at build index 1.
        SceneManager.LoadScene (1);

    }

    void AskPermission () {
        goToSettingsBtn.SetActive (false);
        // A nonzero "first" flag means First has already run, so the player has been asked at
        // least once.
        bool _isShowDisclaimer = PlayerPrefs.GetInt ("first", 0) == 0 ? false : true;
        if (AndroidPermissionManager.IsRuntimePermissionDevice ()) {
            Debug.LogError ("Is Runtime Permission Device : " + AndroidPermissionManager.IsRuntimePermissionDevice ());
            Debug.LogError ("Permission is allowed : " +
                AndroidPermissionManager.CheckSelfPermission (AndroidPermission.WRITE_EXTERNAL_STORAGE));
            // All four permissions must be granted to skip the disclaimer, and one missing
            // permission is enough to show it.
            if (AndroidPermissionManager.CheckSelfPermission (AndroidPermission.WRITE_EXTERNAL_STORAGE) &&
                AndroidPermissionManager.CheckSelfPermission (AndroidPermission.ACCESS_COARSE_LOCATION) &&
                AndroidPermissionManager.CheckSelfPermission (AndroidPermission.READ_PHONE_STATE) &&
                AndroidPermissionManager.CheckSelfPermission (AndroidPermission.RECORD_AUDIO)) {

                _disclaimer.SetActive (false);
                InitGame ();
            } else {

                _disclaimer.SetActive (true);
                goToSettingsBtn.SetActive (true);
                Debug.LogError ("Should show permission reason: " + AndroidPermissionManager.ShouldShowRequestPermissionRationale (AndroidPermission.WRITE_EXTERNAL_STORAGE));
                if (_isShowDisclaimer) {
                    var _boolPermissionStorage = AndroidPermissionManager.ShouldShowRequestPermissionRationale (AndroidPermission.WRITE_EXTERNAL_STORAGE);
                    var _boolPermissionRecordAudio = AndroidPermissionManager.ShouldShowRequestPermissionRationale (AndroidPermission.RECORD_AUDIO);
                    var _boolPermissionLocation = AndroidPermissionManager.ShouldShowRequestPermissionRationale (AndroidPermission.ACCESS_COARSE_LOCATION);
                    var _boolPermissionReadState = AndroidPermissionManager.ShouldShowRequestPermissionRationale (AndroidPermission.READ_PHONE_STATE);
                    var _isAllFalse = (_boolPermissionStorage || _boolPermissionRecordAudio || _boolPermissionLocation || _boolPermissionReadState) ? false : true;
                    // Once the player has been asked, Android reports no rationale for a denied
                    // permission after the user has opted out of further prompts. When all four
                    // report false, the in-app request cannot help, so the settings button is the
                    // way forward.
                    if (_isAllFalse) {
                        goToSettingsBtn.SetActive (true);
                    }
                }
            }
        } else {
            // Devices without runtime permissions grant them at install, so there is nothing to
            // ask.
            _disclaimer.SetActive (false);
            InitGame ();
        }

    }

    public void First () {
        StartCoroutine (RequestPermission ());
        // The flag is written after the coroutine is started, and the first check in the coroutine
        // runs a second later.
        PlayerPrefs.SetInt ("first", 1);
    }

    public void GoToAppSettings () {
        AndroidPermissionManager.GoToSettings ();
    }
    IEnumerator RequestPermission () {
        // The one-second delay runs before any permission is checked.
        yield return new WaitForSeconds (1f);

        List<AndroidPermission> permissionList = new List<AndroidPermission> ();
        // A permission is requested if it is not yet granted, or if Android says a rationale
        // should be shown.
        if (!AndroidPermissionManager.CheckSelfPermission (AndroidPermission.WRITE_EXTERNAL_STORAGE) ||
            AndroidPermissionManager.ShouldShowRequestPermissionRationale (AndroidPermission.WRITE_EXTERNAL_STORAGE))
            permissionList.Add (AndroidPermission.WRITE_EXTERNAL_STORAGE);

        if (!AndroidPermissionManager.CheckSelfPermission (AndroidPermission.ACCESS_COARSE_LOCATION) ||
            AndroidPermissionManager.ShouldShowRequestPermissionRationale (AndroidPermission.ACCESS_COARSE_LOCATION))
            permissionList.Add (AndroidPermission.ACCESS_COARSE_LOCATION);

        if (!AndroidPermissionManager.CheckSelfPermission (AndroidPermission.READ_PHONE_STATE) ||
            AndroidPermissionManager.ShouldShowRequestPermissionRationale (AndroidPermission.READ_PHONE_STATE))
            permissionList.Add (AndroidPermission.READ_PHONE_STATE);

        if (!AndroidPermissionManager.CheckSelfPermission (AndroidPermission.RECORD_AUDIO) ||
            AndroidPermissionManager.ShouldShowRequestPermissionRationale (AndroidPermission.RECORD_AUDIO))
            permissionList.Add (AndroidPermission.RECORD_AUDIO);

        if (permissionList.Count > 0) {
            AndroidPermissionManager.RequestPermissions (permissionList);
        }

        yield return new WaitForEndOfFrame ();

        // The scene loads after the request call whether or not anything was requested or granted.
        InitGame ();
    }
}
