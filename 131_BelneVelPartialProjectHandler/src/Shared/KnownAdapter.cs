namespace BelneVel.PartialProjectHandler.Shared
{
    /// <summary>
    /// Describes known adapters.
    /// </summary>
    public enum KnownAdapter
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// FDT
        /// </summary>
        Fdt,

        /// <summary>
        /// RSI
        /// </summary>
        Rsi,

        /// <summary>
        /// Sunrise
        /// </summary>
        Sunrise,

        /// <summary>
        /// KRC IO
        /// </summary>
        KrcIo,

        /// <summary>
        /// KRC variable
        /// </summary>
        KrcVariable,

        /// <summary>
        /// Multiprog
        /// </summary>
        Multiprog,

        /// <summary>
        /// PLC (SPS) signals
        /// </summary>
        Sps,
    }
}
