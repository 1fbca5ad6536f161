using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.EditorsAdapter.Common.KrlEditor
{
    /// <summary>
    /// Root element name used when this item is written to or read from XML; renaming it makes
    /// existing stored configuration unreadable.
    /// </summary>
    [XmlRoot("KrlAnalyser")]
    public class KrlAnalyserConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// The name of the configuration section holding the analysers.
        /// </summary>
        public static readonly string ConfigurationSection = "BelneVel.EditorsAdapter.KrlAnalysers";

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [XmlAttribute("Type")]
        public string Type { get; set; }
    }
}
