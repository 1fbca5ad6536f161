/*
 * Loads and saves the project-handling settings, currently just the automatic project update mode,
 * through a configuration service under one fixed section key, serialized as XML.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Syritia.Components;

using JetBrains.Annotations;

namespace BelneVel.BrisaLio.ProjectManager
{
    [XmlRoot("ProjectHandling")]
    public class ProjectHandlingConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// The constructor reads from this key and Save writes to it, so the two must stay the
        /// same.
        /// </summary>
        public const string SectionName = "BelneVel.ProjectHandling";

        private AutoProjectUpdateType automaticProjectUpdate;
        private ISyritiaConfigurationService configurationService;

        public ProjectHandlingConfiguration(
            [NotNull] ISyritiaConfigurationService configurationService)
            : this()
        {
            if (configurationService == null)
            {
                throw new ArgumentNullException("configurationService");
            }

            this.configurationService = configurationService;
            // The as cast yields null when nothing is stored or the stored object has another
            // type, and then the property keeps its field default.
            var storedConfiguration
                = configurationService.ReadConfiguration(SectionName) as ProjectHandlingConfiguration;
            if (storedConfiguration != null)
            {
                AutomaticProjectUpdate = storedConfiguration.AutomaticProjectUpdate;
            }
        }

        private ProjectHandlingConfiguration()
        {
        }

        /// <summary>
        /// Because of DefaultValue, XmlSerializer leaves this attribute out when the value is
        /// Never.
        /// </summary>
        [XmlAttribute("AutomaticProjectUpdate")]
        [DefaultValue(AutoProjectUpdateType.Never)]
        public AutoProjectUpdateType AutomaticProjectUpdate
        {
            get
            {
                return automaticProjectUpdate;
            }

            set
            {
                automaticProjectUpdate = value;
            }
        }

        /// <summary>
        /// Writes the whole object under SectionName through the service that the public
        /// constructor stored.
        /// </summary>
        public void Save()
        {
            configurationService.WriteConfiguration(SectionName, this);
        }
    }
}
