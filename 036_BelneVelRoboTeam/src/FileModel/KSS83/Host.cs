using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel.KSS83
{
    /// <summary>
    /// One controller of the KNet host table with its real-time and non-real-time addresses.
    /// </summary>
    public class Host
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string RealtimeIp { get; set; }

        [XmlAttribute]
        public string NonRealtimeIp { get; set; }

        [XmlAttribute]
        public bool isLocalHost { get; set; }
    }
}
