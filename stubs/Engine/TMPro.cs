// Stand-in for TextMesh Pro: its text label and input field; nothing is drawn.
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = string.Empty;
    }

    /// <summary>
    /// Setting text does not raise onEndEdit; the player raises it when it ends an edit.
    /// </summary>
    public class TMP_InputField : MonoBehaviour
    {
        public string text = string.Empty;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }
}
