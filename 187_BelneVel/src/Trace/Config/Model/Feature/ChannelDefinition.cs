using System.Xml.Serialization;

namespace BelneVel.Trace.Config.Model.Feature
{
    /// <summary>
    /// A channel a trace module offers: its id, name, type ("IO", "AnalogIO", ...), axis and, for
    /// channels with several indexes, their number and first index.
    /// </summary>
    public class ChannelDefinition
    {
        [XmlAttribute]
        public int ID { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Type { get; set; }

        [XmlAttribute]
        public int Axis { get; set; }

        [XmlAttribute]
        public int NumChannels { get; set; } = 1;

        [XmlAttribute]
        public int StartID { get; set; } = 1;
    }
}
