using System.Collections.Generic;

using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalManipulation
{
    /// <summary>
    /// Manipulates fdt signal lengths.
    /// </summary>
    public interface ISignalManipulationSwap
    {
        /// <summary>
        /// Change the swap attributes of all <paramref name="signals"/>.
        /// </summary>
        /// <param name="signals">
        /// The signals for which the swap attributes should be changed.
        /// </param>
        /// <param name="swapBytes">
        /// The new value for the "SwapBytes" attribute to set.
        /// </param>
        /// <returns>
        /// Whether the signal were successfully changed or not.
        /// </returns>
        bool ChangeSwapSignals(IEnumerable<IFdtSignal> signals, int swapBytes);
    }
}
