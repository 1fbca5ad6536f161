/*
 * Only IOCR_PRIORITY maps to a value; Unknown is the unset zero default without XML text.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum ControllerRecordPriority
    {
        [XmlIgnore]
        Unknown = 0,

        [XmlEnum("IOCR_PRIORITY")]
        IO,
    }
}
