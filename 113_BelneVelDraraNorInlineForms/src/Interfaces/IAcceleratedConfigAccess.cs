namespace BelneVel.DraraNor.InlineForms.Interfaces
{
    using System.Collections.Generic;
    using BelneVel.Common.Technology.TechHandler2;

    /// <summary>
    /// Provides cached access to configuration values.
    /// </summary>
    public interface IAcceleratedConfigAccess
    {
        #region Properties

        /// <summary>
        /// Gets the configuration values.
        /// </summary>
        Dictionary<string, string> ConfigurationValues { get; }
        #endregion

        #region GetConfigurationValue<T>(string name, T defaultValue)

        /// <summary>
        /// Gets the typed value of for the requested key.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="name">The key of the configuration value.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>the typed value or default.</returns>
        T GetConfigurationValue<T>(string name, T defaultValue);
        #endregion

        #region ReadConfiguration(ConfigurationAccess configurationAccess)

        /// <summary>
        /// Reads the configuration into the dictionary.
        /// </summary>
        /// <param name="configurationAccess">The configuration access.</param>
        void ReadConfiguration(ConfigurationAccess configurationAccess);

        /// <summary>
        /// Reads all existing configuration items into the properties.
        /// </summary>
        /// <param name="configuration">The configuration access.</param>
        void MapConfigurationItems(ConfigurationAccess configuration);
        #endregion
    }
}
