/*
 * Contract for one numbered safety input of a robot: callers write or reset its value, can mark it
 * overridden, and watch state changes through SignalChanged.
 */
namespace LanviTix.SafetySignalsCore {
    public interface ISafetySignal {
        event SafetySignalChangedEventHandler SignalChanged;

        SafetySignalState CurrentState { get; }
        int DefaultValue { get; }
        bool Override { get; set; }
        int SignalNumber { get; }
        void ResetValue();
        SafetySignalState SetValue(int signalValue);
    }

    public delegate void SafetySignalChangedEventHandler(object sender, SafetySignalChangedEventArgs args);
}
