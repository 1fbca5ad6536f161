using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel.KSS83
{
    /// <summary>
    /// KNet.xml from controller version 8.3 on: version header, host table and RoboTeam VLAN flag.
    /// </summary>
    [XmlRoot("KNet", Namespace = "", IsNullable = false)]
    public class KNet
    {
        public Version Version { get; set; }

        [XmlArray("HostTable")]
        [XmlArrayItem("Host")]
        public Host[] HostTable { get; set; }

        public KNetRoboTeamVLAN RoboTeamVLAN { get; set; }
    }
}
