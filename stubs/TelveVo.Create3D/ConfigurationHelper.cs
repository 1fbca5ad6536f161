// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Configuration;

namespace TelveVo.Create3D
{
    public static class ConfigurationHelper
    {
        /// <summary>
        /// Returns the named section of the configuration, adding a new default one when it is missing.
        /// </summary>
        public static T GetConfigurationSection<T>(string sectionName, Configuration configuration)
            where T : ConfigurationSection, new()
        {
            if (configuration.GetSection(sectionName) is T section)
            {
                return section;
            }

            section = new T();
            configuration.Sections.Add(sectionName, section);
            return section;
        }
    }
}
