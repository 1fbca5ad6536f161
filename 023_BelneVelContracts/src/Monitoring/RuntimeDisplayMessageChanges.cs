namespace BelneVel.Contracts.Monitoring
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a runtime display messages change.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class RuntimeDisplayMessageChanges
    {
        /// <summary>
        /// Gets or sets the action type.
        /// </summary>
        [DataMember]
        public RuntimeDisplayMessageChangeType Action { get; set; }

        /// <summary>
        /// Gets or sets new items.
        /// </summary>
        [DataMember]
        public IList<RuntimeDisplayMessage> NewItems { get; set; }

        /// <summary>
        /// Gets or sets new starting index.
        /// </summary>
        [DataMember]
        public int NewStartingIndex { get; set; }

        /// <summary>
        /// Gets or sets old items.
        /// </summary>
        [DataMember]
        public IList<RuntimeDisplayMessage> OldItems { get; set; }

        /// <summary>
        /// Gets or sets old starting index.
        /// </summary>
        [DataMember]
        public int OldStartingIndex { get; set; }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Lists are printed by count, with "null" for a missing list, so no items appear here.
            // Counts use the invariant culture, e.g. "NewItems: 2, NewStartingIndex: 0, OldItems:
            // null".
            return string.Format("Action: {0}, NewItems: {1}, NewStartingIndex: {2}, OldItems: {3}, OldStartingIndex: {4}", this.Action, this.NewItems != null ? this.NewItems.Count.ToString(CultureInfo.InvariantCulture) : "null", this.NewStartingIndex, this.OldItems != null ? this.OldItems.Count.ToString(CultureInfo.InvariantCulture) : "null", this.OldStartingIndex);
        }
    }
}
