// Stand-in for TextMesh Pro: a text holds what it is given; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_ColorGradient : Object
    {
    }

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public TMP_ColorGradient colorGradientPreset;
    }
}
