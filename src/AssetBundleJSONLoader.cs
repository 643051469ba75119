/*
 * Loads the quiz text at startup, preferring a copy from a downloaded asset bundle and falling
 * back to the built-in default text, then loads the next scene. Start seeds the static QuizData
 * with the default and runs DownloadTextAssets. That coroutine waits for the cache, runs
 * GetVersionNumber to read a version from the platform's manifest, then downloads or reuses the
 * cached bundle keyed by that version. Both steps share wwwTimeout and isTimeout, so a timeout or
 * lost connection while reading the manifest skips the bundle download. Whatever the outcome,
 * QuizData ends up set and NextSceneName is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using MovementEffects;

public class AssetBundleJSONLoader : MonoBehaviour
{
    public AssetBundleURLSetting AndroidAssetBundleSetting;
    public AssetBundleURLSetting IOSAssetBundleSetting;

    [SerializeField] private string assetName;
    public TextAsset DefaultQuizText;
    /// <summary>
    /// GameContentManager.LoadPuzzles reads this, and being static it keeps its value after this
    /// scene is unloaded.
    /// </summary>
    public static TextAsset QuizData;
    /// <summary>
    /// Passed as the cache version to LoadFromCacheOrDownload; it stays 0 when the manifest step
    /// fails or times out.
    /// </summary>
    private int assetVersion = 0;
    public string NextSceneName;

    /// <summary>
    /// Counts time in fixed steps of secondsDelay per poll rather than measuring it. With the
    /// defaults 5 and 0.25 the loop gives up on the 20th poll, when the sum reaches exactly 5.
    /// </summary>
    private float wwwTimeout = 0;
    public float maxRequestTime = 5f;
    private float secondsDelay = 0.25f;
    /// <summary>
    /// Set by either download step and never cleared, which is how a manifest failure makes
    /// DownloadTextAssets skip the bundle download.
    /// </summary>
    private bool isTimeout = false;

    private void Awake() {
        // This is a global screen setting, and this class never restores it.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    private void Start()
    {
        // The default is assigned first so that QuizData is non-null even if the download
        // coroutine stops partway.
        QuizData = DefaultQuizText;
        Timing.RunCoroutine(DownloadTextAssets(assetName));
    }

    /// <summary>
    /// Loads NextSceneName after a fixed two-second wait, with no download involved.
    /// </summary>
    IEnumerator LoadingFake() {
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene(NextSceneName);
    }

    protected IEnumerator<float> GetVersionNumber() {
        // The iOS settings are used only on the iPhone player; every other platform, the editor
        // included, uses the Android settings.
        string ManifestURL = (Application.platform == RuntimePlatform.IPhonePlayer ? IOSAssetBundleSetting : AndroidAssetBundleSetting).ManifestURL;

        using (WWW www = new WWW(ManifestURL)) {

            // Check for download to timeout.
            while (!www.isDone) {
                wwwTimeout += secondsDelay;
                LoadingTextAnimation.UpdateLoadingText();

                if (wwwTimeout >= maxRequestTime) {
                    isTimeout = true;
                    break;
                }

                // A lost connection is handled exactly like a timeout.
                if (Application.internetReachability == NetworkReachability.NotReachable) {
                    isTimeout = true;
                    break;
                }
                yield return Timing.WaitForSeconds(secondsDelay);
            }

            if (isTimeout || !string.IsNullOrEmpty(www.error)) {
                if (Debug.isDebugBuild && !string.IsNullOrEmpty(www.error))
                    Debug.Log("www has an error " + www.error);

                www.Dispose();
                yield break;
            }

            // Print Version
            if (Debug.isDebugBuild) {
                Debug.Log("Found Version ==> " + www.text + " <==");
                Debug.Log(" >" + www.text + "< Length: " + www.text.Length);
            }

            // Extract Version from Manifest
            int versionStart = www.text.IndexOf("CRC");
            string versionNumber = www.text.Substring(versionStart + 5, 6);
            if (Debug.isDebugBuild) {
                Debug.Log("CRC Version ==> " + versionNumber + " <==");
            }

            assetVersion = int.Parse(versionNumber);
        }
    }

    protected IEnumerator<float> DownloadTextAssets(string assetName) {
        string AssetURL = (Application.platform == RuntimePlatform.IPhonePlayer ? IOSAssetBundleSetting : AndroidAssetBundleSetting).AssetURL;

        // LoadFromCacheOrDownload needs Unity's cache system to be ready, so this waits one frame
        // at a time until it is.
        while (!Caching.ready) {
            yield return 0;
        }

        AssetBundle myLoadedAssetBundle = null;

        // Runs GetVersionNumber to completion first, so that assetVersion and isTimeout are
        // settled before they are read below.
        yield return Timing.WaitUntilDone(Timing.RunCoroutine(GetVersionNumber()));
        if (Debug.isDebugBuild) {
            Debug.Log("Version = " + assetVersion);
        }

        if (!isTimeout) {
            // Resetting the counter gives the bundle download its own full maxRequestTime budget
            // instead of the time the manifest step left over.
            wwwTimeout = 0;
            using WWW www = WWW.LoadFromCacheOrDownload(AssetURL, assetVersion);
            while (!www.isDone) {
                wwwTimeout += secondsDelay;
                LoadingTextAnimation.UpdateLoadingText();
                if (wwwTimeout >= maxRequestTime) {
                    isTimeout = true;
                    break;
                }

                if (Application.internetReachability == NetworkReachability.NotReachable) {
                    isTimeout = true;
                    break;
                }
                yield return Timing.WaitForSeconds(secondsDelay);
            }

            // On failure myLoadedAssetBundle stays null, so the choice below falls back to
            // DefaultQuizText.
            if (isTimeout || !string.IsNullOrEmpty(www.error)) {
                if (Debug.isDebugBuild) {
                    Debug.Log(www.error);
                 }

                www.Dispose();
                yield return 0;
            }
            else if (www.assetBundle != null) {
                myLoadedAssetBundle = www.assetBundle;
            }
        }

        //Choose where i use data from assetbundle or from local data
        TextAsset loadedTextAsset;
        if (myLoadedAssetBundle != null) {
            if (Debug.isDebugBuild) {
                Debug.Log("Caching From URL");
            }
            // The asset is looked up by the same assetName that was passed in from the serialized
            // field.
            loadedTextAsset = myLoadedAssetBundle.LoadAsset<TextAsset>(assetName);
        }
        else {
            if (Debug.isDebugBuild) {
                Debug.Log("Caching From Local Data");
            }
            loadedTextAsset = DefaultQuizText;
        }
        QuizData = loadedTextAsset;
        if (Debug.isDebugBuild) {
            Debug.Log(QuizData.text);
        }
        yield return 0;

        if (Debug.isDebugBuild)
            Debug.Log(assetName + (myLoadedAssetBundle == null ? " was not" : " was") + " loaded successfully");
        yield return 0;

        // Unload(false) frees the bundle but leaves assets already loaded from it alive, so
        // QuizData stays usable in the next scene.
        if(myLoadedAssetBundle!=null)
            myLoadedAssetBundle.Unload(false);
        yield return 0;
        SceneManager.LoadScene(NextSceneName);
    }
}
