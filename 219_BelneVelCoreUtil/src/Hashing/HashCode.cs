namespace BelneVel.CoreUtil.Hashing
{
    /// <summary>
    /// A hash value being built by <see cref="HashCodeBuilder"/>, starting from <see cref="Init"/>.
    /// </summary>
    public struct HashCode
    {
        public static readonly HashCode Init = new HashCode(17);

        private readonly int value;

        internal HashCode(int value)
        {
            this.value = value;
        }

        public static implicit operator int(HashCode hashCode)
        {
            return hashCode.value;
        }
    }
}
