/*
 * Maps the DATA, IOPS and IOCS texts to interpretation values.
 */
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    public enum Interpretation
    {
        /// <summary>
        /// Unlike its sibling enums, this zero default lacks XmlIgnore, so it serializes as the
        /// text Unknown.
        /// </summary>
        Unknown = 0,

        [XmlEnum("DATA")]
        Data,

        [XmlEnum("IOPS")]
        IoPs,

        [XmlEnum("IOCS")]
        IoCs,
    }
}
