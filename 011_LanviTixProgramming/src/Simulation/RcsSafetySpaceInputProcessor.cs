/*
 * Sets a safety space input signal on the robot of a named component when a KRL comment requests
 * it. The component and robot are resolved only when the action executes, which is immediately or
 * as a motion action. A missing component, a missing motion controller or a failed set is reported
 * as an error message, not thrown.
 */
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetySignalsCore;
using LanviTix.Utils.Utilities;
using LanviTix.Programming.Statements;
using BelneVel.KrlInterpreter.CommentProcessing;
using TelveVo.Create3D;

namespace LanviTix.Programming.Simulation
{
    /// <summary>
    /// Represents a comment processor that controls r:space input signals respectively to the robot specified by the name of the corresponding component.
    /// </summary>
    internal class RcsSafetySpaceInputProcessor : ConfigurableCommentProcessor
    {
        public override string Name => "RCS safety space input";

        public override bool Process(string comment, ICommentProcessorContext context)
        {
            if (!this.IsEnabled)
                return false;

            if (!RcsSafetySpaceInputStatement.TryParse(comment, out var componentName, out var spaceNumber, out var inputValue, out var registerCallback))
                return false;

            if (registerCallback)
            {
                context.RegisterMotionAction(() =>
                {
                    RcsSafetySpaceInputProcessor.ExecuteRcsCall(componentName, spaceNumber, inputValue);
                });
            }
            else
            {
                ExecuteRcsCall(componentName, spaceNumber, inputValue);
            }

            return true;
        }

        /// <summary>
        /// Services are resolved from the IoC container on every call, not cached.
        /// </summary>
        private static void ExecuteRcsCall(string componentName, int spaceNumber, bool inputValue)
        {
            var application = IoC.Get<IApplication>();
            var messages = IoC.Get<IMessageService>();

            // The component name is compared ignoring case, and the first match wins.
            var component = application.World.Components.FirstOrDefault(comp => comp.Name.Equals(componentName, System.StringComparison.OrdinalIgnoreCase));

            if (component == null)
            {
                messages.AppendMessage(Properties.Resources.RcsStatementError + ": " + string.Format(Properties.Resources.ComponentNotFound, componentName), MessageLevel.Error);
                return;
            }
            
            var robot = component.GetRobot();
            // Without a motion controller the signal is left untouched and an error is reported.
            if (robot.GetRrsMotionController() == null)
            {
                messages.AppendMessage(Properties.Resources.RcsStatementError + ": " + Properties.Resources.MotionControllerNotFound, MessageLevel.Error);
                return;
            }

            // The bool is written as 1 or 0 to the cached signal for this robot and space number.
            // Only the SetFailed condition is reported; any other condition counts as success.
            var failed = SpaceSignalCache.For(robot).TakeSignal(spaceNumber).SetValue(inputValue ? 1 : 0).Condition == SafetySignalCondition.SetFailed;
            if (failed)
                messages.AppendMessage(Properties.Resources.RcsStatementError, MessageLevel.Error);
        }
    }
}
