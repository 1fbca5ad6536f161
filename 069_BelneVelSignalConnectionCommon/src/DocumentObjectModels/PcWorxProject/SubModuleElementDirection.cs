/*
 * Maps DATA_INPUT and DATA_OUTPUT to element directions; Unknown is the zero default without XML
 * text.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum SubModuleElementDirection
    {
        [XmlIgnore]
        Unknown = 0,

        [XmlEnum("DATA_INPUT")]
        Input,

        [XmlEnum("DATA_OUTPUT")]
        Output,
    }
}
