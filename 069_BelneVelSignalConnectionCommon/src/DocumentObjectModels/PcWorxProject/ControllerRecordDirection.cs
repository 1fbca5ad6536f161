/*
 * Maps INPUT_CR and OUTPUT_CR to record directions; Unknown, the zero default, has no XML text of
 * its own.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum ControllerRecordDirection
    {
        [XmlIgnore]
        Unknown = 0,
        
        [XmlEnum("INPUT_CR")]
        Inputs,

        [XmlEnum("OUTPUT_CR")]
        Outputs
    }
}
