namespace Syritia.UIFramework
{
    /// <summary>
    /// One user interface language of the configuration section "Syritia.UIFramework.UILanguages".
    /// </summary>
    public class UILanguageConfiguration
    {
        /// <summary>
        /// Culture name of the language, e.g. "de-DE".
        /// </summary>
        public string LanguageName { get; set; }
    }
}
