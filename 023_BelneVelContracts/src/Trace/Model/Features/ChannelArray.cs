/*
 * XML shape of a block of channels. It derives from ChannelType so it can sit in a channel list,
 * and each property maps to a child element of the same name.
 */
using System.Xml.Serialization;

namespace BelneVel.Contracts.Trace.Model.Features
{
    [XmlRoot("ChannelArray")]
    public class ChannelArray : ChannelType
    {
        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("StartCount")]
        public int StartCount { get; set; }

        [XmlElement("NumChannels")]
        public int NumChannels { get; set; }

        [XmlElement("StartID")]
        public int StartID { get; set; }

        [XmlElement("Type")]
        public string Type { get; set; }
    }
}
