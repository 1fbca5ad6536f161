/*
 * Script action that sets the safety tool number on a named robot from two arguments, tool number
 * then component name, with the same lookup, validation and error reporting steps as the space
 * input action.
 */
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.SafetySignalsCore;
using LanviTix.Utils.Utilities;
using TelveVo.UX.Shared;
using Caliburn.Micro;
using TelveVo.Create3D;

namespace LanviTix.SafetyPlc
{
    [Export(typeof(IActionItem))]
    public class SetRcsSafetyToolNumberAction : ActionItem
    {
        public SetRcsSafetyToolNumberAction() : base("SetRcsSafetyToolNumber")
        { }

        public override void Execute()
        {
            IoC.Get<IMessageService>().AppendMessage($"{Id}: { Properties.Resources.ErrorArgumentsToolNumber}.", MessageLevel.Error);
        }

        public override void Execute(PropertyCollection args)
        {
            if (args.Count != 2)
            {
                Execute();
                return;
            }

            // The name is the second argument here; the match ignores case, and a non-string name
            // matches nothing.
            ISimComponent component = Application.World.Components.FirstOrDefault(comp => comp.Name.Equals(args[1].Value as string, System.StringComparison.OrdinalIgnoreCase));
            if (component is null)
            {
                IoC.Get<IMessageService>().AppendMessage($"{Id}: {Properties.Resources.ErrorCantFindComponent} {args[1].Value}.", MessageLevel.Error);
                return;
            }

            IRobot robot = component.GetRobot();
            if (robot.GetRrsMotionController() is null)
            {
                IoC.Get<IMessageService>().AppendMessage($"{Id}: {Properties.Resources.ErrorNoMotionController}.", MessageLevel.Error);
                return;
            }

            // Must be a boxed int, or the cast throws InvalidCastException.
            int value = (int)args[0].Value;
            SetToolNumber(value, robot);
        }

        private void SetToolNumber(int value, IRobot robot)
        {
            IMessageService iMS = IoC.Get<IMessageService>();

            // Tool numbers 0 to 16 are accepted, so 0 is valid here; for args (17, "Robot1") the
            // range error is reported and nothing is set.
            if (value < 0 || value > 16)
            {
                iMS.AppendMessage($"{Id}: {Properties.Resources.ErrorToolNumber}.", MessageLevel.Error);
                return;
            }

            ToolSignalCache tscInCache = ToolSignalCache.For(robot);
            // Sets the robot's single tool signal; a quarantined result is reported as an unknown
            // error.
            if (tscInCache.TakeSignal().SetValue(value).Condition == SafetySignalCondition.Quarantined)
            {
                iMS.AppendMessage($"{Id} {Properties.Resources.ErrorUnknown}.", MessageLevel.Error);
            }
        }
    }
}
