using System.Xml.Serialization;

namespace BelneVel.Trace.Config.Model.Feature
{
    /// <summary>
    /// A trigger a trace module offers, with the names of its parameters.
    /// </summary>
    public class TriggerDefinition
    {
        [XmlAttribute]
        public int ID { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int Axis { get; set; }

        [XmlAttribute]
        public string Param1 { get; set; }

        [XmlAttribute]
        public string Param2 { get; set; }

        [XmlAttribute]
        public string Param3 { get; set; }

        [XmlAttribute]
        public string Param4 { get; set; }
    }
}
