namespace BelneVel.Contracts.Spoc
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the complete state of simple pro cell (SPoC) state services.
    /// </summary>
    [DataContract(Namespace = "BelneVel.Contracts")]
    public class SpocStateInfo : ICloneable
    {
        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of this instance.
        /// </summary>
        object ICloneable.Clone()
        {
            // Forwards to the typed Clone, so both entry points return the same kind of copy.
            return this.Clone();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets Machine.
        /// </summary>
        [DataMember(Order = 3, IsRequired = true)]
        public string Machine { get; set; }

        /// <summary>
        /// Gets or sets the SPoC state.
        /// </summary>
        [DataMember(Order = 1, IsRequired = true)]
        public SpocState State { get; set; }

        /// <summary>
        /// Gets or sets the user which is affected by the SPoC state.
        /// </summary>
        [DataMember(Order = 2, IsRequired = true)]
        public string User { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public SpocStateInfo Clone()
        {
            // A member-wise copy. Strings are immutable and State is an enum, so the copy shares
            // nothing mutable with the original. All three members are IsRequired, so
            // deserializing data that lacks any of them fails. Order puts them on the wire as
            // State, User, Machine, not in declaration order.
            return new SpocStateInfo
                       {
                           Machine = this.Machine,
                           State = this.State,
                           User = this.User
                       };
        }

        /// <summary>
        /// A human-readable textual representation of this object.
        /// </summary>
        /// <returns>A human-readable textual representation of this object.</returns>
        public override string ToString()
        {
            return string.Format(@"State: {0}, User: {1}, Machine: {2}", this.State, this.User, this.Machine);
        }

        #endregion
    }
}
