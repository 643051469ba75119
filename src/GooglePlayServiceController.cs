/*
 * Persistent singleton that wraps Google Play Games sign-in, achievements and the leaderboard
 * through Unity's Social API. The first instance survives scene loads, and later duplicates remove
 * their own component. Start tries to sign in one second after launch. The other methods report
 * achievement progress, post GameController._score, or open the platform screens.
 */
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class GooglePlayServiceController : MonoBehaviour {
  public static GooglePlayServiceController Instance;
  private string _leaderboardId = "YOUR_LEADERBOARD_ID";

  public static bool IsAuthenticated { get {
    return Social.localUser.authenticated;
  } }

  private void Awake() {
    if (Instance == null) {
      DontDestroyOnLoad(this.gameObject);
      Instance = this;
    }
    else {
      // Destroy(this) removes only this component, so the duplicate's GameObject stays in the
      // scene.
      Destroy(this);
    }
  }

  // Start is called before the first frame update
  private void Start () {
    Timing.RunCoroutine(TryLogin());
  }

  IEnumerator<float> TryLogin() {
    yield return Timing.WaitForSeconds(1f);
    LoginGPGS(sukses => {
      if (sukses) {
        Debug.Log("Login berhasil");
      }
    });
  }

  public void CheckAchievement() {
    // The shared score is overwritten with the saved "PuzzleFinished" count. Each threshold is
    // strict and checked on its own, so 65 triggers the 60, 50, 20 and 10 achievements, while
    // exactly 60 does not trigger the 60 one.
    GameController._score = PlayerPrefs.GetInt("PuzzleFinished", 0);
    if (GameController._score > 100) {
      TriggerGPGS("YOUR_ACHIEVEMENT_ID_100");
    }
    if (GameController._score > 60) {
      TriggerGPGS("YOUR_ACHIEVEMENT_ID_60");
    }
    if (GameController._score > 50) {
      TriggerGPGS("YOUR_ACHIEVEMENT_ID_50");
    }
    if (GameController._score > 20) {
      TriggerGPGS("YOUR_ACHIEVEMENT_ID_20");
    }
    if (GameController._score > 10) {
      TriggerGPGS("YOUR_ACHIEVEMENT_ID_10");
    }
  }

  public void LoginGPGS(System.Action<bool> success) {
    // Activate makes PlayGamesPlatform the Social.Active implementation before Authenticate runs,
    // and it is repeated on every sign-in attempt.
    GooglePlayGames.PlayGamesPlatform.Activate();
    Social.localUser.Authenticate((bool isSuccess) => {
      success?.Invoke(isSuccess);
    });
  }

  public void Login() {
    GooglePlayGames.PlayGamesPlatform.Activate();
    Social.localUser.Authenticate((bool isSuccess) => {
      if (isSuccess) {
        Debug.Log("Login Success");
      }
    });
  }

  public void LogOutGPGS(System.Action<bool> success) {
    PlayGamesPlatform.Instance.SignOut();
    // The callback always receives true, whatever SignOut did.
    success?.Invoke(true);
  }

  public void TriggerGPGS(string id) {
    // A progress of 100 marks the achievement complete; the result callback ignores the outcome.
    Social.ReportProgress(id, 100.0, success => {});
  }

  public void SubmitLeaderboard() {
    if (Social.localUser.authenticated) {
      // Nothing is sent when not signed in, and the leaderboard screen opens only after the score
      // report succeeds.
      Social.ReportScore(GameController._score, _leaderboardId, success => {
        if (success) {
          Debug.Log("Update Score Success");
          ShowLeaderboard();
        }
        else {
          Debug.Log("Update Score Fail");
        }
      });
    }
  }

  /// <summary>
  /// The cast needs Social.Active to be PlayGamesPlatform, which Activate in LoginGPGS or Login
  /// sets up.
  /// </summary>
  public void ShowLeaderboard() {
    ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(_leaderboardId);
  }

  public void ShowGPGSAchievement () {
    // When not signed in, this only starts sign-in, and the player has to press again to see
    // achievements.
    if (!IsAuthenticated) {
      LoginGPGS(success => { });
    }
    else {
      Social.ShowAchievementsUI();
    }
  }
}
