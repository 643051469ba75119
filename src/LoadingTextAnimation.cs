/*
 * Shows BaseText followed by one to three cycling dots. Every enabled instance subscribes to the
 * static OnLoadingProgress event, so a single call to UpdateLoadingText advances the dots on each
 * of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingTextAnimation : MonoBehaviour {

    public Text LoadingText;

    public string BaseText = "Tunggu yah, kita siap-siap dulu";
    int loadingPoint = 1;

    public delegate void UpdateProgress ();
    public static event UpdateProgress OnLoadingProgress;

    void OnEnable () {
        OnLoadingProgress += LoadingTextAnimation_OnLoadingProgress;
    }

    void OnDisable () {
        OnLoadingProgress -= LoadingTextAnimation_OnLoadingProgress;
    }
    public static void UpdateLoadingText () {
        if (OnLoadingProgress != null) {
            OnLoadingProgress ();
        }
    }

    void LoadingTextAnimation_OnLoadingProgress () {
        // The counter starts at 1 and increments before drawing, so the first call shows two dots,
        // then three, then wraps to one.
        loadingPoint++;
        if (loadingPoint > 3) {
            loadingPoint = 1;
        }
        string _loadingText = string.Empty;
        for (int i = 0; i < loadingPoint; i++) {
            _loadingText = _loadingText + ".";
        }

        LoadingText.text = BaseText + _loadingText;
    }
}
