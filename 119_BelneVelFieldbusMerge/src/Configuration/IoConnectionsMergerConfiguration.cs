using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.FieldbusMerge.Configuration
{
    /// <summary>
    /// Settings of the I/O connections merge, read from the section
    /// "BelneVel.FieldbusMerge.IOConnectionsMerger": whether signals are shown and matched by
    /// their language texts. Both are off when the attributes are absent.
    /// </summary>
    [XmlRoot("IoConnectionsMergerConfiguration")]
    public class IoConnectionsMergerConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// Shows the language text of each signal beside its name.
        /// </summary>
        [XmlAttribute("ShowLanguageText")]
        public bool ShowLanguageText { get; set; }

        /// <summary>
        /// Matches signals of both projects by their language text.
        /// </summary>
        [XmlAttribute("UseLanguageText")]
        public bool UseLanguageText { get; set; }
    }
}
