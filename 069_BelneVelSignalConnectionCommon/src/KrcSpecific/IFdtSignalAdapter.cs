using BelneVel.SignalConnection.Common.Enums;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    /// <summary>
    /// Creates user defined signals inside existing FDT signals, using bit offsets, and can remove
    /// redundant ones.
    /// </summary>
    public interface IFdtSignalAdapter : IAdapterBase
	{
        /// <summary>
        /// Creates the user defined signal.
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <param name="bitOffset">The bit offset.</param>
        /// <param name="name">The name.</param>
        /// <param name="signalType">Type of the signal.</param>
        /// <param name="bitLength">Length of the bit.</param>
        /// <param name="swappedByteLength">The swapped byte length.</param>
        IUserDefinedFdtSignal CreateUserDefinedSignal(IFdtSignal signal, long bitOffset, string name, FdtSignalType signalType, int bitLength, int swappedByteLength);

        /// <summary>
        /// Removes the redundant user defined signals.
        /// </summary>
        void RemoveRedundantUserDefinedSignals();
    }
}
