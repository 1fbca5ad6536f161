/*
 * Stores per-user robot exchange settings, currently the full name of the last active robot
 * catalog, in a named configuration section. The injected constructor loads any stored section at
 * once and copies its values over. WriteConfiguration saves this object back under the same
 * section name. The parameterless constructor serves XML serialization, so an instance built that
 * way has no configuration service.
 */
using Syritia.Components;
using JetBrains.Annotations;
using System;
using System.Xml.Serialization;

namespace BelneVel.RuntimeTools.RobotExchange
{
    [XmlRoot("RobotExchangeUserConfig")]
    public class RobotExchangeUserConfig : SyritiaComponentConfiguration, Interfaces.IRobotExchangeUserConfig
    {
        public const string RobotExchangeUserConfigSection = "BelneVel.RobotExchange.RobotExchangeUserConfig";

        private readonly ISyritiaConfigurationService configurationService;

        public RobotExchangeUserConfig()
        {
        }

        public RobotExchangeUserConfig([NotNull] ISyritiaConfigurationService configurationService) : this()
        {
            if (configurationService == null)
            {
                throw new ArgumentNullException(nameof(configurationService));
            }

            this.configurationService = configurationService;

            // Runs only after the service is assigned, since loading reads through it.
            this.LoadConfiguration();
        }

        [XmlAttribute("LastActiveRobotCatalogFullName")]
        public string LastActiveRobotCatalogFullName { get; set; }

        /// <summary>
        /// Needs the service from the injected constructor, and serializes the whole object into
        /// the section.
        /// </summary>
        public void WriteConfiguration()
        {
            this.configurationService.WriteConfiguration(RobotExchangeUserConfigSection, this);
        }

        private void InitProperties(RobotExchangeUserConfig configuration)
        {
            this.LastActiveRobotCatalogFullName = configuration.LastActiveRobotCatalogFullName;
        }

        private void LoadConfiguration()
        {
            // A missing section, or one of another type, leaves the properties at their defaults.
            if (this.configurationService.ReadConfiguration(RobotExchangeUserConfigSection) is RobotExchangeUserConfig configuration)
            {
                this.InitProperties(configuration);
            }
        }
    }
}
