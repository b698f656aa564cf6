// Stand-in for TextMeshPro (TMPro): text components that hold their text and colour; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
