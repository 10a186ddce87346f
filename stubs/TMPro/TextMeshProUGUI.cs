// Stand-in for TextMesh Pro (TMPro): a UI text as a plain component.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
