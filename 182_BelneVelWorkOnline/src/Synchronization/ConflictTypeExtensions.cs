namespace BelneVel.WorkOnline.Synchronization
{
    /// <summary>
    /// Flag operations on <see cref="ConflictType"/>, as on the modification types.
    /// </summary>
    public static class ConflictTypeExtensions
    {
        /// <summary>
        /// Flags test: true only when all bits of value are set.
        /// </summary>
        public static bool Contains(this ConflictType type, ConflictType value)
        {
            return (type & value) == value;
        }

        public static bool ContainsNot(this ConflictType type, ConflictType value)
        {
            return !Contains(type, value);
        }

        /// <summary>
        /// Clears the bits of value and leaves the other flags unchanged.
        /// </summary>
        public static ConflictType Remove(this ConflictType type, ConflictType value)
        {
            return type & ~value;
        }
    }
}
