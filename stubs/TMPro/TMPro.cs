// Stand-in for TextMesh Pro (TMPro; the package cannot be had here): the text components keep the
// text and colour set on them; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text { get { return m_text; } set { m_text = value; } }
    }

    /// <summary>Text on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>Text in the world (a mesh renderer in TMP).</summary>
    public class TextMeshPro : TMP_Text { }
}
