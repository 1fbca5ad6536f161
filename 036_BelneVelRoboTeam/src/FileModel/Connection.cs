using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel
{
    /// <summary>
    /// One safety connection of connectionchain.xml: the end node's name and the chain as hex text.
    /// </summary>
    public class Connection
    {
        [XmlAttribute]
        public string name { get; set; }

        [XmlAttribute]
        public string chain { get; set; }
    }
}
