/*
 * Safety signal for one numbered space of a robot, with default value 0. It reports controller
 * errors by turning the error code into a resource text. That text is appended to the message
 * service, prefixed with the space number and the robot name.
 */
using LanviTix.SafetySignalsCore.Properties;
using TelveVo.Create3D;

namespace LanviTix.SafetySignalsCore {
    internal sealed class SpaceSignal : SafetySignalBase {
        private const int SpaceNumberToSignalOffset = 1;

        internal SpaceSignal(IRobot receiver, int spaceNumber) {
            Receiver = receiver;
            // Signal numbers are one above space numbers, so space 3 uses signal 4.
            SignalNumber = spaceNumber + SpaceNumberToSignalOffset;
            CurrentState = new SafetySignalState(DefaultValue, SafetySignalCondition.Initial);
        }

        public override int DefaultValue => 0;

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
            // Subtracting the offset turns the signal number back into the space number, so signal
            // 4 is reported as space 3.
            var errorMessage = string.Format(Resources.SignalErrorMessageSpace, SignalNumber - 1, Receiver.Name);
            Caliburn.Micro.IoC.Get<IMessageService>().AppendMessage(errorMessage + ": " + errorString, MessageLevel.Error);
        }
    }
}
