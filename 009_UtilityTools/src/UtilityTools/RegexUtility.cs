/*
 * True only when text is one or more characters from U+4E00 to U+9FA5.
 */
using System.Text.RegularExpressions;

namespace UtilityTools
{
    public static class RegexUtility
    {
        public static bool IsChineseCharacter(string text)
        {
            return Regex.IsMatch(text, "^[\u4e00-\u9fa5]+$");
        }
    }
}
