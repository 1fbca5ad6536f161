using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    /// <summary>
    /// Describes the device property state enumeration use by the PcWorx project file schema.
    /// </summary>
    public enum DevicePropertyState
    {
        /// <summary>
        /// Only the primary state token is written to the file.
        /// </summary>
        [XmlIgnore]
        Unknown = 0,

        [XmlEnum("PRIMARY")]
        Primary,
    }
}
