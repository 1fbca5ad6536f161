/*
 * Lists SpeedTorque points as repeated elements with no wrapper around them.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.SimuAxis
{
    public class SpeedTorqueData
    {
        [XmlElement("SpeedTorque")]
        public SpeedTorque[] SpeedTorque { get; set; }
    }
}
