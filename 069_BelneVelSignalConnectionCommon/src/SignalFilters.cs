using System;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes filters for signal directions.
    /// </summary>
    [Flags]
    public enum SignalFilters
    {
        /// <summary>
        /// No signals.
        /// </summary>
        None = 0,

        /// <summary>
        /// Input signals.
        /// </summary>
        Inputs = 1,

        /// <summary>
        /// Output signals.
        /// </summary>
        Outputs = 2,

        /// <summary>
        /// All signals.
        /// </summary>
        All = 3,
    }
}
