using System.Collections.Generic;
using System.Globalization;
using BelneVel.CatalogGeneratorConsole.Implementation;
using BelneVel.CatalogGeneratorConsole.Interfaces;

namespace BelneVel.CatalogGeneratorConsole.Configuration
{
    /// <summary>
    ///     The catalog generator configuration provider.
    /// </summary>
    public class CatalogGeneratorConfigurationProvider : IConfigurationProvider
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogGeneratorConfigurationProvider"/> class.
        /// </summary>
        /// <param name="configuration">
        /// The catalog generator configuration.
        /// </param>
        /// <param name="userConfigAccessor">
        /// The user config accessor.
        /// </param>
        public CatalogGeneratorConfigurationProvider(
            CatalogGeneratorConfiguration configuration,
            IUserConfigAccessor userConfigAccessor)
        {
            // No null check is made; a null configuration is handed back unchanged by
            // GetConfiguration.
            this.configuration = configuration;
            this.userConfigAccessor = userConfigAccessor;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the user config accessor.
        /// </summary>
        public IUserConfigAccessor UserConfigAccessor
        {
            get
            {
                return userConfigAccessor;
            }
        }

        /// <summary>
        /// Gets or sets the settings.
        /// </summary>
        private IDictionary<string, string> Settings { get; set; }

        #endregion

        #region public

        /// <summary>
        ///     The get configuration.
        /// </summary>
        /// <returns>
        ///     The <see cref="CatalogGeneratorConfiguration" /> object.
        /// </returns>
        public CatalogGeneratorConfiguration GetConfiguration()
        {
            return configuration;
        }

        #endregion

        #region private

        /// <summary>
        /// The catalog generator configuration.
        /// </summary>
        private readonly CatalogGeneratorConfiguration configuration;

        /// <summary>
        /// The user config accessor.
        /// </summary>
        private readonly IUserConfigAccessor userConfigAccessor;

        /// <summary>
        /// Gets the integer setting.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        /// <returns>
        /// The key based setting value.
        /// </returns>
        private int GetIntSetting(string key, int defaultValue)
        {
            int result = defaultValue;

            // A value that is null or not an integer leaves the result at the default.
            if (Settings.ContainsKey(key) && Settings[key] != null
                && !int.TryParse(Settings[key], out result))
            {
                result = defaultValue;
            }

            // The stored text is rewritten whenever it differs from the canonical invariant form,
            // so " 5" or "05" are replaced as well.
            if (!Settings.ContainsKey(key) || Settings[key] != result.ToString(CultureInfo.InvariantCulture))
            {
                LogHelper.WriteWarning("Create default Value {0} for Key {1} in Settings", 1, defaultValue, key);
                // The default is written, not the parsed result; for stored "05" the method
                // returns 5 but the setting becomes the default.
                Settings[key] = defaultValue.ToString(CultureInfo.InvariantCulture);
            }

            return result;
        }

        /// <summary>
        /// Gets the setting.
        /// </summary>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        /// <returns>
        /// The setting based on key.
        /// </returns>
        private string GetSetting(string key, string defaultValue)
        {
            string result = defaultValue;

            if (Settings.ContainsKey(key) && Settings[key] != null)
            {
                result = Settings[key];
            }

            // An empty string counts as missing, so an empty stored value is replaced by the
            // default and the default is returned.
            if (!Settings.ContainsKey(key) || Settings[key] != result || result == string.Empty)
            {
                LogHelper.WriteWarning("Create default Value {0} for Key {1} in Settings", 1, defaultValue, key);
                Settings[key] = defaultValue;
                result = defaultValue;
            }

            return result;
        }
        #endregion
    }
}
