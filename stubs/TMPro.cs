// Stand-in for TextMeshPro (TMPro): text components with their text and colour, and the input
// field whose text the host types in.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = string.Empty;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TMP_InputField : Behaviour
    {
        public string text = string.Empty;
    }
}
