/*
 * One point pairing a Speed value with a Torque value, both as double attributes.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.SimuAxis
{
    public class SpeedTorque
    {
        [XmlAttribute]
        public double Speed { get; set; }

        [XmlAttribute]
        public double Torque { get; set; }
    }
}
