/*
 * Screen component that listens for scene-change events only while enabled, and on BackButton
 * plays a cancel sound and returns to the title scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIChapterSelect : MonoBehaviour
{
    public StageButton _stageButton;
    public Text _tLevel;
    public Text _tInGameLevel;

    public int _stageCount = 25;

    void Start()
    {
    }

    private void OnEnable()
    {
        EventManager.onChangeGameSceneEvent += EventManager_onChangeGameSceneEvent;
    }

    private void OnDisable()
    {
        // Mirrors OnEnable so a disabled screen does not stay subscribed to the static event.
        EventManager.onChangeGameSceneEvent -= EventManager_onChangeGameSceneEvent;
    }

    public void BackButton()
    {
        AudioController.Play("sfxCancel");

        GameController.Instance.UpdateScene(GAME_SCENE.SCENE_TITLE);
    }

    private void EventManager_onChangeGameSceneEvent(GAME_SCENE gameScene)
    {
    }
}
