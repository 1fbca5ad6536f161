using System;

namespace Syritia.Components
{
    /// <summary>
    /// Tells that a configuration section was written.
    /// </summary>
    public class SectionChangedEventArgs : EventArgs
    {
        public SectionChangedEventArgs(string sectionName, object configurationSection)
        {
            this.SectionName = sectionName;
            this.ConfigurationSection = configurationSection;
        }

        public string SectionName { get; }

        /// <summary>
        /// Gets the written data: a configuration object or an array of list items.
        /// </summary>
        public object ConfigurationSection { get; }
    }
}
