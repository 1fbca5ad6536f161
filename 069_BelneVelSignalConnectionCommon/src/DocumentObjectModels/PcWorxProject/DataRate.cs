using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    /// <summary>
    /// Describes the DataRate enumeration used by the PcWorx project file schema.
    /// </summary>
    public enum DataRate
    {
        /// <summary>
        /// The zero default is not serialized, so an unset data rate never appears in the file.
        /// </summary>
        [XmlIgnore]
        Unknown = 0,
        
        /// <summary>
        /// Means at least 100 Mbit, not exactly 100 Mbit.
        /// </summary>
        [XmlEnum("DR_AT_LEAST_100_MBIT")]
        MinimumFastEthernet,

        [XmlEnum("DR_100_MBIT")]
        FastEthernet,

        [XmlEnum("DR_1_GBIT")]
        GigabitEthernet,

        [XmlEnum("DR_10_GBIT")]
        TenGigabitEthernet,
    }
}
