/*
 * Checks two safety features against host fakes: the option provider's view of a controller's
 * installed SafeOperation package and whether it counts as a trial, and the space input command
 * that turns a PLC space number into a write to the robot's safe input signal. A third check shows
 * an ordinary component being refused as a safety cell space. Each fake is built from a map keyed
 * by accessor names such as get_Name, and each handler receives the call's arguments as an array.
 * The command check links application, world, component, robot controller and motion controller
 * into a chain, and installs it through Caliburn.Micro's static IoC.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using BelneVel.Atoms.Device;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using LanviTix.SafetyConfiguration.Services;
using LanviTix.SafetyPlc;
using Syritia.ObjectStore.DomainObjects;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;
using TelveVo.Create3D.Rrs.Landalia;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// The safety option's trial check (139 over 086's option provider) and the safety PLC's script commands (189), which map a
    /// PLC's safety space input onto the robot's safe input signals.
    /// </summary>
    public class SafetyTests
    {
        /// <summary>
        /// Builds the package the provider reports for a controller. The tracker returns a
        /// controller record with the requested id and one option, SafeOperation, at the given
        /// version string, which new Version reads as major.minor.build, so "3.2.0" has minor 2 and
        /// build 0.
        /// </summary>
        private static ISafetyOptionPackage InstalledPackage(string controllerId, string version)
        {
            IOptionDescription option = HostFake<IOptionDescription>.Create(
                new Dictionary<string, Func<object[], object>>
                {
                    ["get_Identifier"] = a => "SafeOperation",
                    ["get_Version"] = a => new Version(version),
                });
            IDomainObjectList<IOptionDescription> options = HostFake<IDomainObjectList<IOptionDescription>>.Create(
                new Dictionary<string, Func<object[], object>> { ["GetEnumerator"] = a => new List<IOptionDescription> { option }.GetEnumerator() });
            IDeviceControllerTracker tracker = HostFake<IDeviceControllerTracker>.Create(
                new Dictionary<string, Func<object[], object>>
                {
                    ["GetDeviceControllerDto"] = a => new ControllerDto((string)a[0], null, options, "KRC", "KRC5", "8.7"),
                });
            // The provider is given only the tracker, and the controller id reaches
            // GetDeviceControllerDto as a[0].
            return new SafetyOptionProvider(tracker).GetInstalledSafetyOptionPackage(controllerId);
        }

        [Fact]
        public void TrialCheckRefusesALicensedSafetyOperationPackage()
        {
            // The provider reads the controller's installed safety option (086); the licence-dependent
            // controls unlock only for a trial package (minor and build 0), not for a licensed one.
            ISafetyOptionPackage licensed = InstalledPackage("/Cell/KRC1", "3.2.0");
            Assert.Equal(SafetyOptionType.SafeOperation, licensed.SafetyOptionType);
            // Version 3.2.0 has minor 2, so it is not a trial, while 3.0.0 below is reported as
            // one.
            Assert.False(licensed.IsTrialVersion());
            Assert.True(InstalledPackage("/Cell/KRC2", "3.0.0").IsTrialVersion());
        }

        [Fact]
        public void SafetyPlcSpaceInputCommandWritesTheRobotsSafeInputSignal()
        {
            // Records every (signal, value) pair the motion controller is asked to write, in call
            // order.
            var written = new List<(int Signal, int Value)>();
            var messages = new List<string>();
            IRrsLandaliaMotionController motionController = HostFake<IRrsLandaliaMotionController>.Create(
                new Dictionary<string, Func<object[], object>>
                {
                    ["SetSafeInputSignalValue"] = a =>
                    {
                        written.Add(((int)a[0], (int)a[1]));
                        // The third argument slot is set to 0, which reaches the caller through
                        // that by-reference parameter, and the call answers true.
                        a[2] = 0;
                        return true;
                    },
                });
            IRrsRobotInstance instance = HostFake<IRrsRobotInstance>.Create(
                new Dictionary<string, Func<object[], object>> { ["GetMotionController"] = a => motionController });
            IRrsRobotController rrsController = HostFake<IRrsRobotController>.Create(
                new Dictionary<string, Func<object[], object>> { ["GetRrsRobotInstance"] = a => instance });
            // Starts as null because robot and component refer to each other. The robot's
            // get_Component closure reads this variable when called, after the component below has
            // been assigned, so it returns the real component.
            ISimComponent component = null;
            IRobot robot = HostFake<IRobot>.Create(
                new Dictionary<string, Func<object[], object>> { ["get_Component"] = a => component, ["get_Name"] = a => "Robot1" });
            component = HostFake<ISimComponent>.Create(
                new Dictionary<string, Func<object[], object>>
                {
                    ["get_Name"] = a => "Robot1",
                    ["GetRobot"] = a => robot,
                    ["GetBehavior"] = a => (BehaviorType)a[0] == BehaviorType.MotionController ? rrsController : null,
                });
            IWorld world = HostFake<IWorld>.Create(
                new Dictionary<string, Func<object[], object>> { ["get_Components"] = a => new[] { component } });
            ISimulation simulation = HostFake<ISimulation>.Create(new Dictionary<string, Func<object[], object>>());
            IApplication application = HostFake<IApplication>.Create(
                new Dictionary<string, Func<object[], object>> { ["get_World"] = a => world, ["get_Simulation"] = a => simulation });
            IMessageService messageService = HostFake<IMessageService>.Create(
                new Dictionary<string, Func<object[], object>> { ["AppendMessage"] = a => { messages.Add((string)a[0]); return null; } });
            // Points Caliburn.Micro's static IoC.GetInstance at the fakes: IApplication and
            // IMessageService resolve to them, and every other type resolves to null. The
            // assignment is global and remains in place after this method returns.
            IoC.GetInstance = (type, key) => type == typeof(IApplication) ? application : type == typeof(IMessageService) ? (object)messageService : null;

            var command = new SetRcsSafetySpaceInputAction();

            // As the PLC's script calls it: cmd.execute("SetRcsSafetySpaceInput", 12, 1, robotName).
            command.Execute(Args(12, 1, "robot1"));
            // Space 12 becomes safe input signal 13 with value 1. The lower-case robot1 still
            // finds the component named Robot1, so the robot name is matched without regard to
            // case.
            Assert.Equal(new[] { (13, 1) }, written);
            Assert.Empty(messages);

            // Space numbers run from 1 to 16: space 17 is refused before any signal is written.
            command.Execute(Args(17, 1, "Robot1"));
            // Still only the single write from space 12, because the refused call wrote nothing.
            Assert.Single(written);
            // The refusal goes to the message service, prefixed with the command name and a colon.
            Assert.Contains(messages, m => m.StartsWith("SetRcsSafetySpaceInput:") && m.Contains("between 1 and 16"));
        }

        [Fact]
        public void AnOrdinaryComponentIsNoSafetyCellSpace()
        {
            // A component of the cell that the safety option did not make has no Category property; the host
            // gives no property for a name it does not hold.
            ISimComponent component = HostFake<ISimComponent>.Create(
                new Dictionary<string, Func<object[], object>>
                {
                    ["get_PropertyNames"] = a => new string[0],
                    ["GetProperty"] = a => null,
                });

            Assert.False(component.IsSafetySimComponent());
            // Create refuses such a component with ArgumentException instead of returning a
            // wrapper.
            Assert.Throws<ArgumentException>(() => SafetyCellSpaceComponent.Create(component));
        }

        private static PropertyCollection Args(params object[] values)
        {
            // Builds the positional argument list the command reads. Each value becomes a fake
            // property whose Value returns it, in the order given, so Args(12, 1, name) supplies
            // space, value and robot name.
            var args = new PropertyCollection();
            foreach (object value in values)
            {
                // Since C# 5, each foreach iteration has its own value variable, so every lambda
                // returns its own argument and not the last one.
                args.Add(HostFake<IProperty>.Create(new Dictionary<string, Func<object[], object>> { ["get_Value"] = a => value }));
            }

            return args;
        }
    }
}
