using System.Collections.Generic;
using System.Xml.Serialization;
using BelneVel.Contracts;
using BelneVel.Krl2.Contracts;
using BelneVel.Editors;
using Syritia.Components;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Archive of setting for several watch windows
    /// </summary>
    public class WatchWindowsConfiguration : SyritiaComponentConfiguration
    {
        public const string SectionName = "BelneVel.Debugging.Watch";

        /// <summary>
        /// List of the configuration of each watch window
        /// </summary>
        public List<WatchWindowConfiguration> WatchWindows
        {
            get; 
            set; 
        }

        public override string ToString()
        {
            // This throws if WatchWindows has not been set, because the list is never created
            // automatically.
            return string.Format("SectionName={0}, WatchWindows={1}", SectionName, WatchWindows.Count);
        }

    }
}
