/*
 * Contract for deciding whether a set of signals may be merged or divided.
 */
namespace LanviTix.FieldBus.Wov.Implementation.SignalLogic
{
    using System.Collections.Generic;
    using LanviTix.FieldBus.Interfaces;

    public interface ISignalLogic
    {
        bool CanGroupSignals(IEnumerable<ISignal> signals);
        /// <summary>
        /// Answers whether the given signals can be split into the given data type.
        /// </summary>
        bool CanSplitSignals(IEnumerable<ISignal> signals, IDataType dataType);
    }
}
