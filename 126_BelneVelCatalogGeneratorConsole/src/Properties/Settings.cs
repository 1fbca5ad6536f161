namespace BelneVel.CatalogGeneratorConsole.Properties
{
    using System.Configuration;

    using BelneVel.MadaConfiguration.CatalogGeneration;

    /// <summary>
    /// The catalog generator's settings: the defaults of the command line and the user's settings.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Gets the settings instance
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Gets the catalog type used when the command line names none
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("Robot")]
        public CatalogType DefaultCatalogType
        {
            get { return (CatalogType)this["DefaultCatalogType"]; }
        }

        /// <summary>
        /// Gets the controller type used when the command line names none
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("KRC")]
        public string DefaultKrcType
        {
            get { return (string)this["DefaultKrcType"]; }
        }

        /// <summary>
        /// Gets the machine data root used when the command line names none
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string MadaRootPath
        {
            get { return (string)this["MadaRootPath"]; }
        }
    }
}
