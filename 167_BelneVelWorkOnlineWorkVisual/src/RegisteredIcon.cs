/*
 * XML configuration entry from the icon registry section, serialized as a RegisterIcon element
 * with Extension, Uri and Pattern attributes; the debugger shows only its Extension.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.WorkOnlineWorkVisual
{
    [XmlRoot("RegisterIcon")]
    [DebuggerDisplay("{Extension}")]
    public class RegisteredIcon : SyritiaComponentConfigurationListItem
    {
        public const string SectionName = "BelneVel.WorkOnline.IconRegistry";

        [XmlAttribute("Extension")]
        public string Extension { get; set; }

        [XmlAttribute("Uri")]
        public string Uri { get; set; }

        [XmlAttribute("Pattern")]
        public string Pattern { get; set; }
    }
}
