/*
 * XML configuration entry that maps a mirror Name to a Path; ConfiguredMirrors indexes these in
 * both directions.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.WorkOnlineWorkVisual
{
    [XmlRoot("Mirror")]
    [DebuggerDisplay("{Name} => {Path}")]
    public class SupportedMirror : SyritiaComponentConfigurationListItem
    {
        public const string SectionName = "BelneVel.WorkOnline.SupportedMirrors";

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Path")]
        public string Path { get; set; }
    }
}
