/*
 * Maps the root ModuleList element of a module list file for the XmlSerializer, with no XML
 * namespace, a version header and the module entries.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel
{
    /// <summary>
    /// Modules_*.xml: the real-time modules the controller loads at start.
    /// </summary>
    [XmlRoot("ModuleList", Namespace = "", IsNullable = false)]
    public class ModuleList
    {
        [XmlAttribute("noNamespaceSchemaLocation", Form = XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation { get; set; }

        public Version Version { get; set; }

        /// <summary>
        /// Serialized as one Modules element that holds one Module element per entry.
        /// </summary>
        [XmlArray("Modules")]
        [XmlArrayItem("Module")]
        public ModulesModule[] Module { get; set; }
    }
}
