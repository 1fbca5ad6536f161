namespace BelneVel.CoreUtil.Misc
{
    using System.Text.RegularExpressions;

    public static class RegexHelper
    {
        /// <summary>
        /// The regular expression matching the whole text against a file wildcard: "*" any characters, "?" one.
        /// </summary>
        public static string WildcardToRegex(string pattern)
        {
            return "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
        }
    }
}
