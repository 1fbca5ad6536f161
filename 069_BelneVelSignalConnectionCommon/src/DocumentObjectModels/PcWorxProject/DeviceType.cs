/*
 * Maps IO_AR_SINGLE and IO_AR_SHARED to device types; Unknown is the zero default without XML
 * text.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum DeviceType
    {
        [XmlIgnore]
        Unknown = 0,

        [XmlEnum("IO_AR_SINGLE")]
        Single,

        [XmlEnum("IO_AR_SHARED")]
        Shared,
    }
}
