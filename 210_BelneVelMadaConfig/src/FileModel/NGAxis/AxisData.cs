/*
 * Mode, Type and Simulation are enum attributes whose text must match the enums' XML names.
 * MessageDisable is unsigned.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGAxis
{
    public class AxisData
    {
        [XmlAttribute]
        public axisMode Mode { get; set; }

        [XmlAttribute]
        public axisType Type { get; set; }

        [XmlAttribute]
        public simulationType Simulation { get; set; }

        [XmlAttribute]
        public uint MessageDisable { get; set; }
    }
}
