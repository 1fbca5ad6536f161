/*
 * Base for gateway and device DTM entries. It keeps the class id as a string, which
 * FieldbusConfiguration parses into a Guid for comparison.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public abstract class SubscriberDtm : ISubscriberDtm
    {
        [XmlAttribute("classId")]
        public string ClassId { get; set; }
        [XmlAttribute("fieldBus")]
        public string FieldBus { get; set; }
    }
}
