namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes the type of a signal.
    /// </summary>
    public enum SignalType
    {
        /// <summary>
        /// Unknown type.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Digital signal.
        /// </summary>
        Digital = 1,

        /// <summary>
        /// Analog signal.
        /// </summary>
        Analog = 2,

        /// <summary>
        /// Binary signal.
        /// </summary>
        Binary = 3,
        // Names of the KRC I/O adapter's signal tree: digital inputs, digital outputs, raw (binary) signals.
        Input = 4,
        Output = 5,
        Raw = Binary,
    }
}
