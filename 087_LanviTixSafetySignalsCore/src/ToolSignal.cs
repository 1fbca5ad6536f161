/*
 * Safety signal for a robot's tool, fixed at signal number 1 with default value 1. Each error code
 * is turned into a resource text, and Unknown shares the generic text with any code not listed.
 * The text is appended to the message service together with the robot name.
 */
using LanviTix.SafetySignalsCore.Properties;
using TelveVo.Create3D;

namespace LanviTix.SafetySignalsCore {
    internal sealed class ToolSignal : SafetySignalBase {
        internal ToolSignal(IRobot receiver) {
            Receiver = receiver;
            SignalNumber = 1;
            CurrentState = new SafetySignalState(DefaultValue, SafetySignalCondition.Initial);
        }

        /// <summary>
        /// The constructor uses this value for the Initial state, and ResetValue writes it back to
        /// the controller.
        /// </summary>
        public override int DefaultValue => 1;

        protected override void PublishErrorMessage(SafetySignalError currentStateErrorCode) {
            string errorString;
            switch (currentStateErrorCode) {
                case SafetySignalError.BadSignalNr:
                    errorString = Resources.SignalErrorBadSignalNr;
                    break;
                case SafetySignalError.BadSignalVal:
                    errorString = Resources.SignalErrorBadSignalVal;
                    break;
                case SafetySignalError.NoSafeMon:
                    errorString = Resources.SignalErrorNoSafeMon;
                    break;
                case SafetySignalError.SignalNChange:
                    errorString = Resources.SignalErrorSignalNChange;
                    break;
                default:
                    errorString = Resources.SignalErrorUnknown;
                    break;
            }
            var errorMessage = string.Format(Resources.SignalErrorMessageTool, Receiver.Name);
            // The message service is resolved from the Caliburn.Micro container each time an error
            // is published.
            Caliburn.Micro.IoC.Get<IMessageService>().AppendMessage(errorMessage + ": " + errorString, MessageLevel.Error);
        }
    }
}
