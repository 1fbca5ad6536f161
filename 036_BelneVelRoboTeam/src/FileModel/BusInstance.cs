using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel
{
    /// <summary>
    /// One bus instance of SysBusDriver.xml with its input and output slots.
    /// </summary>
    public class BusInstance
    {
        [XmlArrayItem("Host")]
        public Host[] Inputs { get; set; }

        [XmlArrayItem("Host")]
        public Host[] Outputs { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public bool isServer { get; set; }
    }
}
