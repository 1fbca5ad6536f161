using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel
{
    /// <summary>
    /// Time master element of TimeSync.xml.
    /// </summary>
    public class TimeSyncMaster
    {
        [XmlAttribute]
        public bool isActive { get; set; }
    }
}
