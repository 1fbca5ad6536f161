using System.Collections.Generic;

using BelneVel.SignalConnection.Common.KrcSpecific;

using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalManipulation
{
    /// <summary>
    /// Manipulates fdt signal lengths.
    /// </summary>
    public interface ISignalManipulationSplit
    {
        /// <summary>
        /// Determine if a signal must be split and splits it if necessary.
        /// </summary>
        /// <param name="signalToSplit">the signal we need to split.</param>
        /// <param name="bitLength">the new bitLength for the newly created signals.</param>
        /// <param name="iecType">the new iecType for the new signals.</param>
        /// <param name="connectionCache"> a cache of connections. </param>
        /// <returns>Whether the signal was split.</returns>
        bool SplitSignal(
            IFdtSignal signalToSplit,
            int bitLength,
            IecType iecType,
            IEnumerable<string> connectionCache);
    }
}
