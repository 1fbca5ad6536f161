namespace BelneVel.Dtms.Profinet
{
    /// <summary>
    /// Represents the location of a signal given by its slot and subslot.
    /// </summary>
    internal class SignalLocation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SignalLocation"/> class.
        /// </summary>
        public SignalLocation(ushort slot, ushort subslot)
        {
            Slot = slot;
            Subslot = subslot;
        }

        /// <summary>
        /// Gets the slot number.
        /// </summary>
        /// <value>
        /// The slot number.
        /// </value>
        public ushort Slot { get; private set; }

        #region Comparison

        /// <summary>
        /// Uses the static object.Equals, so two nulls are equal and a single null is unequal;
        /// otherwise the override compares Slot and Subslot.
        /// </summary>
        public static bool operator ==(SignalLocation left, SignalLocation right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(SignalLocation left, SignalLocation right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Gets the sub slot number.
        /// </summary>
        /// <value>
        /// The sub slot number.
        /// </value>
        public ushort Subslot { get; private set; }

        /// <summary>
        /// Expects a non-null argument; the public Equals(object) rejects null and other types
        /// before calling this.
        /// </summary>
        protected bool Equals(SignalLocation other)
        {
            return Slot == other.Slot && Subslot == other.Subslot;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires an exact type match, so an instance of a derived class never equals a base
            // instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((SignalLocation)obj);
        }

        public override int GetHashCode()
        {
            // For example, slot 1 and subslot 2 give (1 * 397) ^ 2 = 399.
            return (Slot.GetHashCode() * 397) ^ Subslot.GetHashCode();
        }

        #endregion
    }
}
