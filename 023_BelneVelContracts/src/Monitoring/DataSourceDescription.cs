namespace BelneVel.Contracts.Monitoring
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the data source description.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class DataSourceDescription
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
        /// Gets or sets the group.
        /// </summary>
        [DataMember]
        public string Group { get; set; }

        /// <summary>
        /// Gets or sets the min update rate.
        /// </summary>
        [DataMember]
        public int MinUpdateRate { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        [DataMember]
        public string Path { get; set; }
    }
}
