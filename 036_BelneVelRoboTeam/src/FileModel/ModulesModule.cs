/*
 * Maps one Module element of a module list. Every field is an XML attribute kept as text, so
 * values such as Prio, Stacksize, Affinity and isActive are read and written unchanged, without
 * parsing.
 */
using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel
{
    /// <summary>
    /// One module entry of a module list.
    /// </summary>
    public class ModulesModule
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Config { get; set; }

        [XmlAttribute]
        public string DisplayName { get; set; }

        [XmlAttribute]
        public string Prio { get; set; }

        [XmlAttribute]
        public string Stacksize { get; set; }

        [XmlAttribute]
        public string Affinity { get; set; }

        [XmlAttribute]
        public string isActive { get; set; }
    }
}
