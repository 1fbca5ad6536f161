/*
 * Four double attributes: PositionLag, PositionLagSoft, Speed and SpeedLag. Each is always written
 * and reads as 0 when missing.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGAxis
{
    public class AxisToolMotorMonitoring
    {
        [XmlAttribute]
        public double PositionLag { get; set; }

        [XmlAttribute]
        public double PositionLagSoft { get; set; }

        [XmlAttribute]
        public double Speed { get; set; }

        [XmlAttribute]
        public double SpeedLag { get; set; }
    }
}
