using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter
{
    /// <summary>
    /// Provides a converter for signals.
    /// </summary>
    public interface ISignalConverter
    {
        /// <summary>
        /// Creates a signal declaration from a multiprog variable.
        /// </summary>
        /// <param name="variable">The multiprog variable.</param>
        /// <returns>The signal declaration.</returns>
        ISignalDeclaration ConvertSignal(IMpVariable variable);
    }
}
