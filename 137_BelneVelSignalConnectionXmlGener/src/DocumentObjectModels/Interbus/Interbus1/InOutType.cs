/*
 * Signal kind for XML serialization. Unknown carries XmlIgnore, while Analog and Digital serialize
 * under their own names.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Interbus.Interbus1
{
    enum InOutType
    {
        [XmlIgnore]
        Unknown,
        [XmlEnum("Analog")]
        Analog,
        [XmlEnum("Digital")]
        Digital
    }
}
