/*
 * One axis entry with ID, Mode, ControlType and Coupling attributes and a single child element.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.KRCAxes
{
    public class Axis
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public axisModeType Mode { get; set; }

        [XmlAttribute]
        public axisControlTypeType ControlType { get; set; }

        [XmlAttribute]
        public bool Coupling { get; set; }

        /// <summary>
        /// The element name picks the type, StandAlone or PositionTracker; any other type fails to
        /// serialize.
        /// </summary>
        [XmlElement("StandAlone", typeof(StandAlone)), XmlElement("PositionTracker", typeof(PositionTracker))]
        public object Item { get; set; }
    }
}
