/*
 * Two double attributes, ActValue and CmdValue; a missing one reads as 0.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGAxis
{
    public class AxisDelay
    {
        [XmlAttribute]
        public double ActValue { get; set; }

        [XmlAttribute]
        public double CmdValue { get; set; }
    }
}
