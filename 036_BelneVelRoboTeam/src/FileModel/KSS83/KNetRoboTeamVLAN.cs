using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel.KSS83
{
    /// <summary>
    /// RoboTeam VLAN element of KNet.xml.
    /// </summary>
    public class KNetRoboTeamVLAN
    {
        [XmlAttribute]
        public bool isActive { get; set; }
    }
}
