using System;
using System.Collections.Generic;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyPlc;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;
using TelveVo.Create3D.Rrs.Landalia;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// The safety option's trial check (139) and the safety PLC's script commands (189), which map a
    /// PLC's safety space input onto the robot's safe input signals.
    /// </summary>
    public class SafetyTests
    {
        private static ISafetyOptionPackage Package(string version) => HostFake<ISafetyOptionPackage>.Create(
            new Dictionary<string, Func<object[], object>>
            {
                ["get_Version"] = a => new Version(version),
                ["get_SafetyOptionType"] = a => SafetyOptionType.SafeOperation,
            });

        [Fact]
        public void TrialCheckRefusesALicensedPackageAsTrial()
        {
            // The licence-dependent controls unlock only for a trial package (minor and build 0).
            Assert.True(Package("3.0.0").IsTrialVersion());
            Assert.False(Package("3.2.0").IsTrialVersion());
        }

        [Fact]
        public void SafetyPlcSpaceInputCommandWritesTheRobotsSafeInputSignal()
        {
            var written = new List<(int Signal, int Value)>();
            var messages = new List<string>();
            IRrsLandaliaMotionController motionController = HostFake<IRrsLandaliaMotionController>.Create(
                new Dictionary<string, Func<object[], object>>
                {
                    ["SetSafeInputSignalValue"] = a =>
                    {
                        written.Add(((int)a[0], (int)a[1]));
                        a[2] = 0;
                        return true;
                    },
                });
            IRrsRobotInstance instance = HostFake<IRrsRobotInstance>.Create(
                new Dictionary<string, Func<object[], object>> { ["GetMotionController"] = a => motionController });
            IRrsRobotController rrsController = HostFake<IRrsRobotController>.Create(
                new Dictionary<string, Func<object[], object>> { ["GetRrsRobotInstance"] = a => instance });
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
            IoC.GetInstance = (type, key) => type == typeof(IApplication) ? application : type == typeof(IMessageService) ? (object)messageService : null;

            var command = new SetRcsSafetySpaceInputAction();

            // As the PLC's script calls it: cmd.execute("SetRcsSafetySpaceInput", 12, 1, robotName).
            command.Execute(Args(12, 1, "robot1"));
            Assert.Equal(new[] { (13, 1) }, written);
            Assert.Empty(messages);

            // Space numbers run from 1 to 16: space 17 is refused before any signal is written.
            command.Execute(Args(17, 1, "Robot1"));
            Assert.Single(written);
            Assert.Contains(messages, m => m.StartsWith("SetRcsSafetySpaceInput:") && m.Contains("between 1 and 16"));
        }

        private static PropertyCollection Args(params object[] values)
        {
            var args = new PropertyCollection();
            foreach (object value in values)
            {
                args.Add(HostFake<IProperty>.Create(new Dictionary<string, Func<object[], object>> { ["get_Value"] = a => value }));
            }

            return args;
        }
    }
}
