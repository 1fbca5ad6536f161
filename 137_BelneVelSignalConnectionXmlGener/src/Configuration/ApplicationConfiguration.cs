/*
 * Serializable description of one application, with adapter and category names and repeated
 * configuration-file and status-file elements.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public class ApplicationConfiguration
    {
        /// <summary>
        /// GetApplication uses this as a dictionary key, so it must be non-null and unique across
        /// all Applications entries.
        /// </summary>
        [XmlAttribute("adapter")]
        public string Adapter { get; set; }
        [XmlAttribute("categoryName")]
        public string CategoryName { get; set; }
        [XmlElement("ConfigurationFile")]
        public Collection<ConfigurationFile> ConfigurationFiles { get; set; }
        [XmlElement("StatusFile")]
        public Collection<ConfigurationFile> StatusFiles { get; set; }
    }
}
