/*
 * Script action that sets one safety space input bit on a named robot. It expects three arguments:
 * space number, input value and component name. Each failure is reported through the message
 * service and stops the action. Lookups of the component and motion controller come before the
 * range checks, and the value finally goes into the robot's space signal cache.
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
    public class SetRcsSafetySpaceInputAction : ActionItem
    {
        public SetRcsSafetySpaceInputAction() : base("SetRcsSafetySpaceInput")
        { }

        public override void Execute()
        {
            IoC.Get<IMessageService>().AppendMessage($"{Id}: { Properties.Resources.ErrorArgumentsSpaceInput}.", MessageLevel.Error);
        }

        public override void Execute(PropertyCollection args)
        {
            // Any other argument count falls back to the argument usage error.
            if (args.Count != 3)
            {
                Execute();
                return;
            }

            // The name match ignores case; a non-string name argument becomes null and matches no
            // component.
            ISimComponent component = Application.World.Components.FirstOrDefault(comp => comp.Name.Equals(args[2].Value as string, System.StringComparison.OrdinalIgnoreCase));
            if (component is null)
            {
                IoC.Get<IMessageService>().AppendMessage($"{Id}: {Properties.Resources.ErrorCantFindComponent} {args[2].Value}.", MessageLevel.Error);
                return;
            }

            IRobot robot = component.GetRobot();
            if (robot.GetRrsMotionController() is null)
            {
                IoC.Get<IMessageService>().AppendMessage($"{Id}: {Properties.Resources.ErrorNoMotionController}.", MessageLevel.Error);
                return;
            }

            // Both values must be boxed ints, otherwise these casts throw InvalidCastException.
            // For args (3, 1, "Robot1"), space 3 of Robot1 is set to 1.
            int spaceNumber = (int)args[0].Value;
            int value = (int)args[1].Value;
            SetInputSignal(spaceNumber, value, robot);
        }

        private void SetInputSignal(int spaceNumber, int value, IRobot robot)
        {
            IMessageService iMS = IoC.Get<IMessageService>();

            // Valid spaces are 1 to 16, and valid values are only 0 or 1.
            if (spaceNumber < 1 || spaceNumber > 16)
            {
                iMS.AppendMessage($"{Id}: {Properties.Resources.ErrorSpaceNumber}.", MessageLevel.Error);
                return;
            }

            if (value < 0 || value > 1)
            {
                iMS.AppendMessage($"{Id}: {Properties.Resources.ErrorSpaceInput}.", MessageLevel.Error);
                return;
            }

            SpaceSignalCache sscSpaceInCache = SpaceSignalCache.For(robot);
            // A quarantined signal after setting is reported as an unknown error; other conditions
            // pass silently.
            if (sscSpaceInCache.TakeSignal(spaceNumber).SetValue(value).Condition == SafetySignalCondition.Quarantined)
            {
                iMS.AppendMessage($"{Id} {Properties.Resources.ErrorUnknown}.", MessageLevel.Error);
            }
        }
    }
}
