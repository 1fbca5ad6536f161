using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel
{
    /// <summary>
    /// TimeSync.xml: whether the controller takes part in the network's time synchronisation and whether it
    /// is the network's time master.
    /// </summary>
    [XmlRoot("TimeSync", Namespace = "", IsNullable = false)]
    public class TimeSync
    {
        [XmlAttribute("noNamespaceSchemaLocation", Form = XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation { get; set; }

        public Version Version { get; set; }

        public TimeSyncMaster Master { get; set; }
    }
}
