/*
 * PosGain, PosIntTime, VelGain and VelIntTime as four double attributes. Each is always written
 * and reads as 0 when missing.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGCtrl
{
    public class DefaultControllerType
    {
        [XmlAttribute]
        public double PosGain { get; set; }

        [XmlAttribute]
        public double PosIntTime { get; set; }

        [XmlAttribute]
        public double VelGain { get; set; }

        [XmlAttribute]
        public double VelIntTime { get; set; }
    }
}
