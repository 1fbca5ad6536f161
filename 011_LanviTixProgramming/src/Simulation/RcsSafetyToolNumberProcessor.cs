/*
 * Sets the safety tool number signal on the robot of a named component when a KRL comment requests
 * it. The statement is parsed at once, while the component lookup and signal write happen when
 * ExecuteRcsCall runs, either immediately or as a motion action. Lookup failures and a failed set
 * produce error messages; in every case where the comment parses, Process reports it as handled.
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
    /// Represents a comment processor that controls r:safety tool number signal respectively to the robot specified by the name of the corresponding component.
    /// </summary>
    internal class RcsSafetyToolNumberProcessor : ConfigurableCommentProcessor
    {
        public override string Name => "RCS safety tool number";

        public override bool Process(string comment, ICommentProcessorContext context)
        {
            if (!this.IsEnabled)
                return false;

            // False on a parse failure means the comment is not handled and nothing is executed.
            if (!RcsSafetyToolNumberStatement.TryParse(comment, out var componentName, out var toolNumber, out var registerCallback))
                return false;

            if (registerCallback)
            {
                context.RegisterMotionAction(() =>
                {
                    RcsSafetyToolNumberProcessor.ExecuteRcsCall(componentName, toolNumber);
                });
            }
            else
            {
                ExecuteRcsCall(componentName, toolNumber);
            }

            return true;
        }

        /// <summary>
        /// Resolves its services through the IoC container each time it runs.
        /// </summary>
        private static void ExecuteRcsCall(string componentName, int toolNumber)
        {
            var application = IoC.Get<IApplication>();
            var messages = IoC.Get<IMessageService>();

            // Case-insensitive name match; the first matching component is used.
            var component = application.World.Components.FirstOrDefault(comp => comp.Name.Equals(componentName, System.StringComparison.OrdinalIgnoreCase));

            if (component == null)
            {
                messages.AppendMessage(Properties.Resources.RcsStatementError + ": " + string.Format(Properties.Resources.ComponentNotFound, componentName), MessageLevel.Error);
                return;
            }

            var robot = component.GetRobot();
            // A robot without a motion controller gets an error message and no signal write.
            if (robot.GetRrsMotionController() == null)
            {
                messages.AppendMessage(Properties.Resources.RcsStatementError + ": " + Properties.Resources.MotionControllerNotFound, MessageLevel.Error);
                return;
            }

            // The tool number is passed as parsed; this method does no range check. Only the
            // SetFailed condition produces an error message.
            var failed = ToolSignalCache.For(robot).TakeSignal().SetValue(toolNumber).Condition == SafetySignalCondition.SetFailed;
            if (failed)
                messages.AppendMessage(Properties.Resources.RcsStatementError, MessageLevel.Error);
        }
    }
}
