/*
 * Hides its own sign-in button once Google Play Games sign-in is done. It learns this either by
 * polling every frame in a coroutine tagged "LoginGPGS" or from a successful TryLogin callback.
 * TryLogin kills that polling first, so after a failed attempt the button stays visible and
 * nothing polls any more.
 */
using Google.Play.Common;
using MovementEffects;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Button_GPG : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The tag lets OnDestroy and TryLogin stop this coroutine by name.
        Timing.RunCoroutine(CheckGooglePlayAuthenticated(), "LoginGPGS");
    }

    IEnumerator<float> CheckGooglePlayAuthenticated() {
        while (true) {
            yield return Timing.WaitForOneFrame;
            if (GooglePlayServiceController.IsAuthenticated) {
                this.gameObject.SetActive(false);
                yield break;
            }
        }
    }

    void OnDestroy() {
        Timing.KillCoroutines("LoginGPGS");
    }

    public void TryLogin() {
        if (Debug.isDebugBuild) {
            Debug.Log("Try Login GPGS");
        }
        Timing.KillCoroutines("LoginGPGS");
        GooglePlayServiceController.Instance.LoginGPGS(success => {
            if (success) {
                this.gameObject.SetActive(false);
            }
        });
    }
}
