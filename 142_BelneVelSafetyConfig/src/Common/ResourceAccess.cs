/*
 * Looks up a message by key in the SafetyConfig resources, either in the current UI culture or in
 * English. Placeholders are filled with string.Format using that same culture.
 */
using System.Globalization;

namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    /// Reads the messages of the safety configuration from its string resources. An unknown key
    /// gives the key itself.
    /// </summary>
    public static class ResourceAccess
    {
        public static string GetMessage(string key)
        {
            return GetMessage(key, new string[0]);
        }

        public static string GetMessage(string key, params string[] args)
        {
            return Format(key, CultureInfo.CurrentUICulture, args);
        }

        public static string GetEnglishMessage(string key, params string[] args)
        {
            return Format(key, CultureInfo.GetCultureInfo("en"), args);
        }

        private static string Format(string key, CultureInfo culture, string[] args)
        {
            // A null or empty key returns an empty string before any resource lookup.
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            string text = Resources.SafetyConfig.ResourceManager.GetString(key, culture) ?? key;
            // Without arguments the text is returned as is, so braces need no escaping. With
            // arguments, unmatched braces or an index beyond args make string.Format throw
            // FormatException.
            if (args == null || args.Length == 0)
            {
                return text;
            }

            return string.Format(culture, text, args);
        }
    }
}
