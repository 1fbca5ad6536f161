/*
 * Three boolean attributes, Position, Velocity and Torque; a missing one reads as false.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGAxis
{
    public class AxisInversion
    {
        [XmlAttribute]
        public bool Position { get; set; }

        [XmlAttribute]
        public bool Velocity { get; set; }

        [XmlAttribute]
        public bool Torque { get; set; }
    }
}
