using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel
{
    /// <summary>
    /// One data slot of a bus instance: the controller it belongs to, its offset and size in bytes.
    /// </summary>
    public class Host
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int Offset { get; set; }

        [XmlAttribute]
        public int Size { get; set; }
    }
}
