namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes the parity of a signal.
    /// </summary>
    public enum Parity
    {
        /// <summary>
        /// No parity.
        /// </summary>
        None = 0,

        /// <summary>
        /// Even parity.
        /// </summary>
        Even = 1,

        /// <summary>
        /// Odd parity.
        /// </summary>
        Odd = 2,
    }
}
