/*
 * XML-serialized configuration entry from the node factories section that names a factory Type
 * with a numeric Priority; the debugger shows it as Type => Priority.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.WorkOnlineWorkVisual
{
    [XmlRoot(nameof(NodeFactory))]
    [DebuggerDisplay("{Type} => {Priority}")]
    public class NodeFactory : SyritiaComponentConfigurationListItem
    {
        public const string SectionName = "BelneVel.WorkOnline.NodeFactories";

        [XmlAttribute("Type")]
        public string Type { get; set; }

        [XmlAttribute("Priority")]
        public int Priority { get; set; }
    }
}
