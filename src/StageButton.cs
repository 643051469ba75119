/*
 * Holds one stage button's chapter, stage, id, unlock and completion flags, all set through
 * SetContent, which also loads the button's picture and tints it by state. Pressing an unlocked
 * button stores the stage and id on GameController, selects casual mode, plays a confirm sound and
 * switches to the in-game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageButton : MonoBehaviour {
    public int _chapter = 1;
    public int _stage = 1;
    public int _stageId = 1;
    public int _isComplete = 0;
    public int _isUnlocked = 0;
    public Image _buttonImage;
    public Image _contentImage;
    public Image _starImage;
    public void SetContent(int chapter, int stage,int stageId, int isComplete, int isUnlocked,string imageName){
        _chapter = chapter;
        _stage = stage;
        _stageId = stageId;
        _isComplete = isComplete;
        _isUnlocked = isUnlocked;
       // Resources.Load takes paths without an extension, so "a.png" becomes "GambarAnjing/a".
       _contentImage.sprite = Resources.Load<Sprite>("GambarAnjing/" + imageName.Replace(".png",string.Empty));
       _contentImage.transform.localScale = Vector3.one * 2;
       // The integer overload of Random.Range excludes its maximum, so each offset falls in -100
       // to 99.
       _contentImage.transform.localPosition = new Vector3(Random.Range(-100,100),Random.Range(-100,100),0);

        // Only unlocked stages with a completion flag of exactly 1 get the star, a gold button and
        // a full-colour picture. Every other stage is dimmed to half grey.
        if (_isUnlocked > 0)
        {
            if (_isComplete == 1) // Sudah diselesaikan
            {
                _starImage.enabled = true;
                _buttonImage.color = new Color(251f / 255f, 190f / 255f, 4f / 255f,1);
                _contentImage.color = Color.white;
            }
            else
            {
                _starImage.enabled = false;
                _buttonImage.color = Color.white;
                _contentImage.color = new Color(.5f,.5f,.5f,1f);                
            }
        }
        else
        {
            _starImage.enabled = false;
            _buttonImage.color = Color.white;
            _contentImage.color = new Color(.5f,.5f,.5f,1f);
        }
    }
    public void ButtonPressed()
    {
        // Locked stages ignore presses.
        if (_isUnlocked <= 0)
            return;
 
        GameController._StageSelect = _stage;
        GameController._puzzleSelectId = _stageId;

        GameController._curGameMode = GAME_MODE.CASUAL;
        AudioController.Play("sfxConfirm");
        EventManager.ChangeGameSceneMethod(GAME_SCENE.SCENE_INGAME);
    }
}
