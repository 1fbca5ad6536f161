using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.RoboTeam.FileModel
{
    /// <summary>
    /// SysBusDriver.xml: the safety bus instances (master and/or slave) with their data slots.
    /// </summary>
    [XmlRoot("SysBusDriver", Namespace = "", IsNullable = false)]
    public class SysBusDriver
    {
        [XmlAttribute("noNamespaceSchemaLocation", Form = XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation { get; set; }

        public Version Version { get; set; }

        [XmlElement("BusInstance")]
        public BusInstance[] BusInstance { get; set; }
    }
}
