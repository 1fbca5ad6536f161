namespace BelneVel.Contracts.Monitoring
{
    using System.Runtime.Serialization;
    using BelneVel.Contracts.DeviceInfoService;

    /// <summary>
    /// Represents a log message source description.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class LogMessageSourceDescription
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        [DataMember]
        public string Path { get; set; }

        /// <summary>
        /// Device where the message is from.
        /// </summary>
        public DeviceInfo Device { get; set; }
    }
}
