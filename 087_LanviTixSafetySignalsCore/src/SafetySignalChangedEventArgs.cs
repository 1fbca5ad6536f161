/*
 * Immutable payload for SignalChanged, carrying the number of the signal that changed and the
 * state it was left in.
 */
using System;

namespace LanviTix.SafetySignalsCore {
    public class SafetySignalChangedEventArgs : EventArgs {
        public SafetySignalChangedEventArgs(int signalNumber, SafetySignalState signalState) {
            SignalNumber = signalNumber;
            SignalState = signalState;
        }

        public int SignalNumber { get; }
        public SafetySignalState SignalState { get; }
    }
}
