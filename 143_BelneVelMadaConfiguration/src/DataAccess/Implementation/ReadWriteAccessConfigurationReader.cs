/*
 * Builds a lookup from data-access scheme to read/write access handler, using entries from a
 * configuration section. The configuration service is fetched from the component framework, and
 * the section is read as an array of handler entries. Each entry names a component, and that
 * component must supply an IReadWriteAccessHandlerFactory, either directly or through
 * IServiceProvider. The factory then creates the handler registered under the entry's scheme.
 * Failures are logged rather than thrown, so a bad setup or a bad entry gives a smaller map.
 */
namespace BelneVel.MadaConfiguration.DataAccess.Implementation
{
    using System.Collections.Generic;
    using System.Globalization;
    using Syritia.Components;
    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// Helper class for reading the configuration section of read/write access handlers of the Configuration Service.
    /// </summary>
    public static class ReadWriteAccessConfigurationReader
    {
        #region Constants and Fields

        /// <summary>
        /// The section name in the configuration xml file for read/write access handlers for the Configuration Service.
        /// </summary>
        private const string section = "BelneVel.ReadWriteAccessHandler";

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a read write access handler list.
        /// </summary>
        /// <param name="componentFramework">Service for components created by LANDALIA.</param>
        /// <returns>A list of read/write access handler configuration entries from config file.</returns>
        [JetBrains.Annotations.NotNull]
        public static IDictionary<string, IReadWriteAccessHandler> CreateReadWriteAccessHandlerMap(
            [JetBrains.Annotations.CanBeNull] ISyritiaComponentFramework componentFramework)
        {
            // Created first so that every early return hands back an empty map, never null.
            IDictionary<string, IReadWriteAccessHandler> result = new Dictionary<string, IReadWriteAccessHandler>();

            ISyritiaConfigurationService syritiaConfigurationService = GetConfigurationService(componentFramework);

            // Checking componentFramework here also guarantees that it is non-null for the
            // GetComponent calls in the loop below.
            if (componentFramework == null || syritiaConfigurationService == null)
            {
                DebugLogger.WriteError("BelneVel.Services", "ISyritiaConfigurationService not found!");
                return result;
            }

            // The 'as' cast yields null both when the section is absent and when it was read as
            // some other type, and the next check handles both cases the same way.
            var configurationHandlerConfigurations =
                syritiaConfigurationService.ReadConfiguration(section) as ReadWriteAccessHandlerConfiguration[];
            if (configurationHandlerConfigurations == null)
            {
                string errormessage =
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "{0} section not found in configuration!",
                        section);
                DebugLogger.WriteError(
                    "BelneVel.DataAccess",
                    errormessage);
                return result;
            }

            foreach (var handlerConfigurations in configurationHandlerConfigurations)
            {
                // Null entries in the configured array are skipped quietly, without logging.
                if (handlerConfigurations == null)
                {
                    continue;
                }

                var component = componentFramework.GetComponent(handlerConfigurations.ComponentName);
                // There is no continue after this warning: a null component falls through, the
                // factory stays null, and the else branch logs a second warning for the same
                // entry.
                if (component == null)
                {
                    string warningmessage =
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Invalid configuration! The component {0} can't be load!",
                            handlerConfigurations.ComponentName);
                    DebugLogger.WriteWarning(
                        "BelneVel.DataAccess",
                        warningmessage);
                }

                var factory = component as IReadWriteAccessHandlerFactory;
                // Fallback for components that expose the factory as a service instead of
                // implementing it themselves.
                if (factory == null && component is System.IServiceProvider)
                {
                    factory = ((System.IServiceProvider)component).GetService(typeof(IReadWriteAccessHandlerFactory)) as IReadWriteAccessHandlerFactory;
                }

                if (factory != null)
                {
                    // Keys are lowercased but the handler receives the scheme as written.
                    // Dictionary.Add throws on duplicate keys, so entries "Mada" and "MADA" both
                    // map to "mada" and the second one raises an ArgumentException.
                    result.Add(
                        handlerConfigurations.DataAccessScheme.ToLowerInvariant(),
                        factory.CreateReadWriteAccessHandler(handlerConfigurations.DataAccessScheme));
                }
                else
                {
                    string warningmessage =
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Invalid configuration! The component {0} doesn't implement 'IReadWriteAccessHandlerFactory'!",
                            handlerConfigurations.ComponentName);
                    DebugLogger.WriteWarning(
                        "BelneVel.DataAccess",
                        warningmessage);
                }
            }

            return result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the configuration service.
        /// </summary>
        /// <param name="componentFramework">The system is aware of the available services within the component framework.</param>
        /// <returns>a Configuration service.</returns>
        private static ISyritiaConfigurationService GetConfigurationService(
            [JetBrains.Annotations.CanBeNull] System.IServiceProvider componentFramework)
        {
            // Returns null when no framework is given or when the service is missing or of the
            // wrong type. The caller treats both outcomes as not found.
            ISyritiaConfigurationService configurationService = null;
            if (componentFramework != null)
            {
                configurationService =
                    componentFramework.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
            }

            return configurationService;
        }

        #endregion
    }
}
