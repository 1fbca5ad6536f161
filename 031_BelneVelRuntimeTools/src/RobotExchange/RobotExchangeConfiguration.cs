/*
 * Holds the robot exchange settings, which are serialized as XML under the
 * "BelneVel.RobotExchange" section of the configuration service. Building an instance with a
 * service reads that section at once and copies its values onto the new object. WriteConfiguration
 * stores the current instance back under the same section name.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.RuntimeTools.RobotExchange.Interfaces;

namespace BelneVel.RuntimeTools.RobotExchange
{
    [XmlRoot("RobotExchangeConfiguration")]
    public class RobotExchangeConfiguration : SyritiaComponentConfiguration, IRobotExchangeConfiguration
    {
        public const string RobotExchangeSectionName = "BelneVel.RobotExchange";
        private readonly ISyritiaConfigurationService configurationService;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. An instance built this way has
        /// no configuration service, so WriteConfiguration and LoadRobotExchangeSettings must not
        /// be called on it.
        /// </summary>
        public RobotExchangeConfiguration()
        {
        }

        public RobotExchangeConfiguration([NotNull] ISyritiaConfigurationService configurationService) : this()
        {
            if (configurationService == null)
            {
                throw new ArgumentNullException(nameof(configurationService));
            }

            this.configurationService = configurationService;
            this.LoadRobotExchangeSettings();
        }

        [XmlAttribute("DefaultCatalogPath")]
        public string DefaultCatalogPath { get; set; }

        [XmlAttribute("RobotExchangeProjectName")]
        public string RobotExchangeProjectName { get; set; }

        [XmlAttribute("RobotExchangeProjectTemplateName")]
        public string RobotExchangeProjectTemplateName { get; set; }

        [XmlArray("Targets")]
        [XmlArrayItem("Target")]
        public Collection<Target> Targets { get; set; }

        public void WriteConfiguration()
        {
            this.configurationService.WriteConfiguration(RobotExchangeSectionName, this);
        }

        public void LoadRobotExchangeSettings()
        {
            // If the section is missing or is not a RobotExchangeConfiguration, the pattern match
            // fails and every property keeps its current value.
            if (this.configurationService.ReadConfiguration(RobotExchangeSectionName) is RobotExchangeConfiguration configuration)
            {
                this.InitProperties(configuration);
            }
        }

        private void InitProperties(RobotExchangeConfiguration configuration)
        {
            this.DefaultCatalogPath = configuration.DefaultCatalogPath;
            this.RobotExchangeProjectTemplateName = configuration.RobotExchangeProjectTemplateName;
            this.RobotExchangeProjectName = configuration.RobotExchangeProjectName;
            // Targets takes the loaded collection reference itself, so both objects share one
            // collection.
            this.Targets = configuration.Targets;
        }
    }
}
