using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel.KSS82
{
    /// <summary>
    /// KNet.xml of the controller versions 8.2 - 8.3.0: version header and host table.
    /// </summary>
    [XmlRoot("KNet", Namespace = "", IsNullable = false)]
    public class KNet
    {
        public Version Version { get; set; }

        [XmlArray("HostTable")]
        [XmlArrayItem("Host")]
        public KNetHost[] HostTable { get; set; }
    }
}
