using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel.KSS82
{
    /// <summary>
    /// One host of the 8.2 KNet host table.
    /// </summary>
    public class KNetHost
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string IpAddress { get; set; }
    }
}
