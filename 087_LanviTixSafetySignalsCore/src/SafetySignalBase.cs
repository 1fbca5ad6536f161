/*
 * Holds the write-and-report logic shared by robot safety input signals. Subclass constructors set
 * Receiver, SignalNumber and an Initial CurrentState, and subclasses supply DefaultValue and
 * PublishErrorMessage. Each write goes through the receiver's motion controller. The resulting
 * state is stored and SignalChanged is raised, and only after that is an error published if the
 * stored error code is not None.
 */
using System;
using LanviTix.Utils.Utilities;
using TelveVo.Create3D;

namespace LanviTix.SafetySignalsCore {
    internal abstract class SafetySignalBase : ISafetySignal {
        /// <summary>
        /// Assigned only in subclass constructors; both write paths call through it, so it must be
        /// set before SetValue or ResetValue runs.
        /// </summary>
        protected IRobot Receiver;

        public event SafetySignalChangedEventHandler SignalChanged;
        public abstract int DefaultValue { get; }

        public int SignalNumber { get; protected set; }
        public SafetySignalState CurrentState { get; protected set; }
        public bool Override { get; set; }

        public SafetySignalState SetValue(int signalValue) {
            // While overridden, nothing is written to the controller. The previous value and error
            // code are kept and only the condition becomes Overridden, so an earlier error is
            // published again.
            if (Override) {
                CurrentState = new SafetySignalState(CurrentState.SignalValue, SafetySignalCondition.Overridden,
                    CurrentState.ErrorCode);
            } else {
                var success = Receiver.GetRrsMotionController().SetSafeInputSignalValue(SignalNumber, signalValue, out var returnCode);
                CurrentState = success
                    ? new SafetySignalState(signalValue, SafetySignalCondition.Success, TransformReturnCode(returnCode))
                    : new SafetySignalState(signalValue, SafetySignalCondition.Error, TransformReturnCode(returnCode));
            }
            SignalChanged?.Invoke(this, new SafetySignalChangedEventArgs(SignalNumber, CurrentState));

            if (CurrentState.ErrorCode != SafetySignalError.None) {
                PublishErrorMessage(CurrentState.ErrorCode);
            }

            return CurrentState;
        }

        public void ResetValue() {
            // A signal still in its Initial state is left untouched, with no controller write and
            // no event.
            if (CurrentState.Condition == SafetySignalCondition.Initial) return;
            SafetySignalState newState;
            bool success;
            int returnCode;
            // In override mode the current value is written again and the state stays Overridden.
            // If that write fails, and in normal mode, the state falls back to DefaultValue.
            if (Override) {
                success = Receiver.GetRrsMotionController().SetSafeInputSignalValue(SignalNumber, CurrentState.SignalValue, out returnCode);
                newState = success
                    ? new SafetySignalState(CurrentState.SignalValue, SafetySignalCondition.Overridden, TransformReturnCode(returnCode))
                    : new SafetySignalState(DefaultValue, SafetySignalCondition.Error, TransformReturnCode(returnCode));
            } else {
                success = Receiver.GetRrsMotionController().SetSafeInputSignalValue(SignalNumber, DefaultValue, out returnCode);
                newState = success
                    ? new SafetySignalState(DefaultValue, SafetySignalCondition.Initial, TransformReturnCode(returnCode))
                    : new SafetySignalState(DefaultValue, SafetySignalCondition.Error, TransformReturnCode(returnCode));
            }
            CurrentState = newState;
            SignalChanged?.Invoke(this, new SafetySignalChangedEventArgs(SignalNumber, CurrentState));

            if (CurrentState.ErrorCode != SafetySignalError.None) {
                PublishErrorMessage(CurrentState.ErrorCode);
            }
        }

        private static SafetySignalError TransformReturnCode(int returnCode) {
            // Codes without a matching enum member become Unknown: -104 maps to BadSignalNr, while
            // 7 maps to Unknown.
            if (Enum.IsDefined(typeof (SafetySignalError), returnCode)) {
                return (SafetySignalError) returnCode;
            }
            return SafetySignalError.Unknown;
        }

        protected abstract void PublishErrorMessage(SafetySignalError currentStateErrorCode);
    }
}
