/*
 * Named variable whose Value list holds candidate values, each tagged with controller and device
 * instance attributes.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.Configuration
{
    public class DtmParameter
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlElement]
        public Collection<ParameterValue> Value { get; set; }
    }
}
