/*
 * XML configuration entry from the supported versions section that pairs a KrcType with a version
 * range string and an Error text.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.WorkOnlineWorkVisual
{
    [XmlRoot("SupportedKrcVersion")]
    [DebuggerDisplay("{KrcType}: {VersionRange} ({Error})")]
    public class SupportedKrcVersion : SyritiaComponentConfigurationListItem
    {
        public const string SectionName = "BelneVel.WorkOnline.SupportedKrcVersions";

        /// <summary>
        /// For XmlSerializer, DefaultValue only omits the attribute on writing when Error equals
        /// that text. It does not set the property, so a missing attribute leaves Error null.
        /// </summary>
        [XmlAttribute("Error")]
        [System.ComponentModel.DefaultValue("UnsupportedKrcVersionHint")]
        public string Error { get; set; }

        [XmlAttribute("KrcType")]
        public string KrcType { get; set; }

        [XmlAttribute("Versions")]
        public string VersionRange { get; set; }
    }
}
