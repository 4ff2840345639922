using TMPro;

namespace UtilityTools.Project.Base
{
    public static class TextMeshProExtension
    {
        /// <summary>
        /// The width the text takes on one line at its font size.
        /// </summary>
        public static float GetWeight(this TMP_Text text)
        {
            return text.preferredWidth;
        }
    }
}
