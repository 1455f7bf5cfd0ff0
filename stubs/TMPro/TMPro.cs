// Stand-in for TextMesh Pro (TMPro): text components that hold their text and font size; colour comes from
// the UI Graphic they derive from. TextMeshProUGUI sits on a canvas; TextMeshPro is the 3D text, drawn by
// the MeshRenderer it brings along. Nothing is laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>The text API shared by the UI and the 3D text component.</summary>
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";
        [SerializeField] float m_fontSize = 36f;

        public string text { get { return m_text; } set { m_text = value; } }

        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
    }

    /// <summary>Text on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>Text in the 3D world, drawn by a MeshRenderer on the same object.</summary>
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMeshPro : TMP_Text { }
}
