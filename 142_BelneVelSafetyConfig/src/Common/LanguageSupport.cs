using System.Globalization;

namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    /// The language the safety configuration shows its texts in; the UI culture until the host sets it.
    /// </summary>
    public class LanguageSupport
    {
        private LanguageSupport()
        {
        }

        public static LanguageSupport Instance { get; } = new LanguageSupport();

        public CultureInfo CurrentLanguage { get; set; } = CultureInfo.CurrentUICulture;
    }
}
