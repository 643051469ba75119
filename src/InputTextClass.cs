/*
 * One letter cell of an answer display: the Text shows the character, and cells flagged _isHint
 * keep their answer box hidden until SetText is called with hint set to true.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputTextClass : MonoBehaviour
{
    public Text _tText;
    public Image _answerBox;
    public bool _isHint;

    private void Awake()
    {
        if(_isHint)
            _answerBox.enabled = false;
    }

    public void SetText(string text, bool hint=false)
    {
        _tText.text = text;
        // Both branches set the color to black; only the hint flag changes whether the box is
        // shown.
        if (hint)
        {
            _tText.color = Color.black;
            _answerBox.enabled = true;
        }
        else
        {
            _tText.color = Color.black;
        }
    }
}
