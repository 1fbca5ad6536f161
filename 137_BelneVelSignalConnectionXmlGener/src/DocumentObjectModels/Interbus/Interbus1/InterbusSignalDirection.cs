/*
 * Signal direction for XML serialization. Input and Output serialize by name, and Unknown carries
 * XmlIgnore.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Interbus.Interbus1
{
    enum InterbusSignalDirection
    {
        [XmlIgnore]
        Unknown,
        [XmlEnum]
        Input,
        [XmlEnum]
        Output
    }
}
