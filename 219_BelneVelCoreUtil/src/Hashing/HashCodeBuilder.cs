namespace BelneVel.CoreUtil.Hashing
{
    using System.Collections.Generic;

    /// <summary>
    /// Combines the hash codes of values in order (hash * 31 + value); null counts as 0.
    /// </summary>
    public static class HashCodeBuilder
    {
        private const int Multiplier = 31;

        public static HashCode With<T>(this HashCode hashCode, T value)
        {
            unchecked
            {
                return new HashCode(((int)hashCode * Multiplier) + (value == null ? 0 : EqualityComparer<T>.Default.GetHashCode(value)));
            }
        }

        /// <summary>
        /// Combines every element of the sequence; a null sequence counts as one null value.
        /// </summary>
        public static HashCode WithMany<T>(this HashCode hashCode, IEnumerable<T> values)
        {
            if (values == null)
            {
                return With<object>(hashCode, null);
            }

            foreach (var value in values)
            {
                hashCode = With(hashCode, value);
            }

            return hashCode;
        }
    }
}
