/*
 * Maps NO_IO, INPUT, OUTPUT and IO to submodule kinds; NeitherInputNorOutput is a real XML value,
 * distinct from the ignored Unknown.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum SubModuleType
    {
        [XmlIgnore]
        Unknown = 0,

        [XmlEnum("NO_IO")]
        NeitherInputNorOutput,

        [XmlEnum("INPUT")]
        Input,

        [XmlEnum("OUTPUT")]
        Output,

        [XmlEnum("IO")]
        IO,
    }
}
