namespace BelneVel.AFApplicationCore.OptionHandling
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;
    using Syritia.Components;
    using BelneVel.AFApplicationCore.Contracts;
    using BelneVel.AFApplicationCore.OptionHandling.DataContracts;
    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// Keeps the name of the active option profile in the user configuration file, in the section
    /// "ActiveOptionProfileConfig". It is read from the file directly, because the profile is chosen before
    /// the component framework loads the configuration; it is written through the configuration service.
    /// </summary>
    public class ApplicationConfigurationAccessor : IApplicationConfigurationAccessor
    {
        public const string SectionName = nameof(ActiveOptionProfileConfig);

        private readonly string userConfigFile;

        public ApplicationConfigurationAccessor(string userConfigFile)
        {
            this.userConfigFile = userConfigFile;
        }

        /// <summary>
        /// Gets the stored profile name, or null if the file, the section or the name is missing or the file
        /// cannot be read.
        /// </summary>
        public string GetActiveOptionProfileName()
        {
            if (!File.Exists(this.userConfigFile))
            {
                return null;
            }

            try
            {
                // The section element holds one element of the section's type, named after the type.
                return XDocument.Load(this.userConfigFile).Root?.Element(SectionName)?.Element(nameof(ActiveOptionProfileConfig))?.Attribute("ProfileName")?.Value;
            }
            catch (Exception ex) when (ex is IOException || ex is XmlException || ex is UnauthorizedAccessException)
            {
                DebugLogger.WriteError(ex);
                return null;
            }
        }

        public void SetActiveOptionProfileName(string optionProfileName, ISyritiaConfigurationService configurationService)
        {
            configurationService.WriteConfiguration(SectionName, new ActiveOptionProfileConfig { ProfileName = optionProfileName });
        }
    }
}
