/*
 * XML configuration entry from the repository filters section that names a filter Type and carries
 * a Parameters array of name/value pairs; the debugger shows its Type.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.WorkOnlineWorkVisual
{
    [XmlRoot("RepositoryFilter")]
    [DebuggerDisplay("{Type}")]
    public class RepositoryFilter : SyritiaComponentConfigurationListItem
    {
        public const string SectionName = "BelneVel.WorkOnline.RepositoryFilters";

        [XmlArray("Parameters")]
        public Parameter[] Parameters { get; set; }

        [XmlAttribute]
        public string Type { get; set; }
    }
}
