namespace LanviTix.SafetySignalsCore {
    /// <summary>
    /// Immutable value snapshot; the two-argument constructor sets ErrorCode to None.
    /// </summary>
    public struct SafetySignalState {
        public SafetySignalState(int signalValue, SafetySignalCondition condition)
            : this(signalValue, condition, SafetySignalError.None) {
        }

        public SafetySignalState(int signalValue, SafetySignalCondition condition, SafetySignalError errorCode) {
            SignalValue = signalValue;
            Condition = condition;
            ErrorCode = errorCode;
        }

        public SafetySignalCondition Condition { get; }
        public SafetySignalError ErrorCode { get; }
        public int SignalValue { get; }
    }

    /// <summary>
    /// Documented safety signal values </summary>
    public enum SafetySignalCondition {
        Initial = 0,
        Success = 1,
        Overridden = 2,
        Error = 3,
        /// <summary>The SafetyPlc's name for a signal whose write failed: it keeps the error state.</summary>
        Quarantined = Error,
        // Name of the other version (011): setting the signal failed.
        SetFailed = Error,
    }

    /// <summary>
    /// Documented safety signal values </summary>
    public enum SafetySignalError {
        None = 0,
        NoSafeMon = -103,
        BadSignalNr = -104,
        BadSignalVal = -105,
        SignalNChange = -106,
        Unknown = -9999,

        // The names the safety signals view (216) reads for the same codes.
        Ok = None,
        NoSafetyMonitoringAvailable = NoSafeMon,
        InvalidSignalNumber = BadSignalNr,
        InvalidSignalValue = BadSignalVal,
        SignalNumberChangeNotAllowedInCurrentOperationMode = SignalNChange
    }
}
