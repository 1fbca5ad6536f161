namespace BelneVel.Contracts.RestorePoints
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains information about a restore point.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    [DebuggerDisplay("{Id}: {Name} [Committed={Committed}]")]
    public class RestorePoint
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is committed.
        /// </summary>
        [DataMember]
        public bool Committed { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        [DataMember]
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
    }
}
