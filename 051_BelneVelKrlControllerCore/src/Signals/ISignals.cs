/*
 * Indexed access to signals by type. It can count signals, read one or all of them, and write
 * through SetValue. CanSetValue tells whether a type accepts writes, and Changed reports the old
 * and new values.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.KrlController.Core.Signals
{
    public interface ISignals
    {
        event EventHandler<SignalChangedEventArgs> Changed;

        bool CanSetValue(SignalType type);

        int GetNumberOfSignals(SignalType type);

        Signal GetSignal(SignalType type, int index);

        object GetValue(SignalType type, int index);

        IReadOnlyCollection<Signal> GetValues(SignalType type);

        void SetValue(SignalType type, int index, object value);
    }
}
