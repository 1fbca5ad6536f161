/*
 * Current and Speed as double attributes; each reads as 0 when absent.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGAxis
{
    public class AxisToolMotorLimit
    {
        [XmlAttribute]
        public double Current { get; set; }

        [XmlAttribute]
        public double Speed { get; set; }
    }
}
