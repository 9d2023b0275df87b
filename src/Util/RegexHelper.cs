/*
 * Removes listed characters or simple tags from text; null input gives an empty string.
 */
using System.Text.RegularExpressions;

namespace WelneZa.Util
{
    public static class RegexHelper
    {
        public static string TrimSpecialChars(string input)
        {
            if (input == null)
            {
                return string.Empty;
            }
            return Regex.Replace(input, @"[<>:""\/\n\r|?*]", string.Empty);
        }

        public static string FilterHTMLTags(string input)
        {
            if (input == null)
            {
                return string.Empty;
            }
            // The match is case-sensitive and takes no attributes: "</p>" is removed, but "<B>"
            // and "<a href=x>" stay.
            return Regex.Replace(input, @"(</?[a-z0-9]*>)", string.Empty);
        }
    }
}
