/*
 * Root XML shape of a trace description, holding a name, version, format, a list of rate values, a
 * list of channels and the triggers. The constructor creates both lists empty, so they are never
 * null on a new instance.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelneVel.Contracts.Trace.Model.Features
{
    [XmlRoot("Trace")]
    public class TraceFeatureData
    {
        public TraceFeatureData()
        {
            Rates = new List<double>();
            Channels = new List<ChannelType>();
        }
        [XmlElement("Name")]
        public string Name { get; set; }
        [XmlElement("Version")]
        public int Version { get; set; }
        [XmlElement("Format")]
        public string Format { get; set; }
        [XmlArray("Rates"), XmlArrayItem("Rate", typeof(double))]
        public List<double> Rates { get; set; }

        /// <summary>
        /// Each XmlArrayItem maps an element name to a type, so ChannelType, Channel and
        /// ChannelArray elements are all read into this one list as their own types.
        /// </summary>
        [XmlArray("Channels"), 
            XmlArrayItem("ChannelType", typeof(ChannelType)), 
            XmlArrayItem("Channel", typeof(Channel)), 
            XmlArrayItem("ChannelArray", typeof(ChannelArray))]
        public List<ChannelType> Channels { get; set; }

        [XmlElement("Triggers")]
        public Triggers Triggers { get; set; }
    }
}
