using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel
{
    /// <summary>
    /// connectionchain.xml: one connection per safety path, each with its CRC and the safety ids of its hops.
    /// </summary>
    [XmlRoot("ConnectionChain", Namespace = "", IsNullable = false)]
    public class ConnectionChain
    {
        [XmlAttribute("noNamespaceSchemaLocation", Form = XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation { get; set; }

        public Version Version { get; set; }

        [XmlElement("Connection")]
        public Connection[] Connection { get; set; }
    }
}
