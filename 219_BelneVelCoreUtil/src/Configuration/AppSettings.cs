namespace BelneVel.CoreUtil.Configuration
{
    using System.Configuration;

    /// <summary>
    /// Reads switches from the appSettings section of the application configuration.
    /// </summary>
    public static class AppSettings
    {
        /// <summary>
        /// True when the setting is "true" (any case); false when it is missing or anything else.
        /// </summary>
        public static bool Flag(string name)
        {
            return bool.TryParse(ConfigurationManager.AppSettings[name], out var value) && value;
        }
    }
}
