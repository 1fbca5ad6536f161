namespace Syritia.Components
{
    /// <summary>
    /// Reads and writes the configuration sections of the application config merged with the user config.
    /// </summary>
    public interface ISyritiaConfigurationService
    {
        ISyritiaConfigSectionList Sections { get; }

        /// <summary>
        /// Returns the configuration object of a section, an array of its list items, or null if there is no such section.
        /// </summary>
        object ReadConfiguration(string sectionName);

        void WriteConfiguration(string sectionName, SyritiaComponentConfiguration configurationData);

        void WriteConfiguration(string sectionName, SyritiaComponentConfigurationListItem[] configurationData);

        void ResetUserSection(string sectionName);

        void ResetAllUserSections();
    }
}
