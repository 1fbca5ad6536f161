/*
 * Only CM_INITIATOR maps to a parameter server value; Unknown stays unmapped.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum ParameterServer
    {
        [XmlIgnore]
        Unknown = 0,

        [XmlEnum("CM_INITIATOR")]
        Initiator,
    }
}
