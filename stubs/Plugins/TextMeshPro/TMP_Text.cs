// Stand-in for TextMeshPro's text components (TMP_Text, TextMeshProUGUI): UI graphics holding their text;
// nothing is drawn, the preferred width is measured from the characters at the font size.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public float fontSize { get; set; } = 36;

        // One line of text: full-width (CJK) characters take one em, the others half an em.
        public float preferredWidth
        {
            get
            {
                float em = 0;
                foreach (char c in text ?? "") em += c >= 0x2E80 ? 1f : 0.5f;
                return em * fontSize;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
