namespace BelneVel.SafetyConfig.ViewModel
{
    /// <summary>
    ///     Container to store origin and target of a relocation temporarily.
    /// </summary>
    /// <typeparam name="T">Type of old and new value</typeparam>
    internal class Relocation<T>
    {
        /// <summary>
        /// target is stored as Destination. Both values are read-only after construction.
        /// </summary>
        public Relocation(T origin, T target)
        {
            this.Origin = origin;
            this.Destination = target;
        }

        public T Destination { get; }

        public T Origin { get; }
    }
}
