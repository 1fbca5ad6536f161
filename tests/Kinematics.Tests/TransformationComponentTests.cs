/*
 * Starts a cut-down copy of the shell configuration and checks the transformation component on two
 * robots. Start verifies that each needed component is listed in the shipped file, and strips
 * every other self-closing component entry. It writes the result into the test folder, adds the
 * services component by hand and opens a new solution. AddRobot builds a six-node serial robot
 * from the fixed Geometry on a controller with a given type and firmware. The test then checks the
 * status values the factory's transformations report, and the forward and inverse round trips. The
 * temporary folder is created when the instance is built and removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.KinematicMachineServices;
using BelneVel.KinematicTransformations;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.StandardUI;
using Xunit;

namespace Kinematics.Tests
{
    /// <summary>
    /// 211's transformation component as the shell's shipped configuration lists it, with the factories its
    /// provider section names per kind of machine.
    /// </summary>
    public class TransformationComponentTests : IDisposable
    {
        /// <summary>
        /// The path is relative to the test's base directory, four levels up into the repository's
        /// bin folder.
        /// </summary>
        private const string ShippedConfig = "../../../../bin/WorkVisual.exe.config";

        /// <summary>
        /// Holds one origin per kinematic node, in chain order. AddRobot adds a node for each
        /// frame, so every robot has six axes and Axes needs six values.
        /// </summary>
        private static readonly Frame[] Geometry =
        {
            new Frame(0, 0, 400, 0, 0, 0),
            new Frame(25, 0, 0, 0, 0, 90),
            new Frame(455, 0, 0, 0, 0, 0),
            new Frame(35, 0, 0, 0, 90, 0),
            new Frame(0, 0, 420, 0, -90, 0),
            new Frame(0, 0, 80, 0, 90, 0),
        };

        /// <summary>
        /// Created in the field initializer, since the class has no constructor; each test instance
        /// gets its own folder.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "KinTrans" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// A robot on a controller the kernel library handles (KRC4) gets the kernel's transformation (048): it
        /// extracts the robot's machine data for the controller and loads the robot of the firmware's kernel wrapper,
        /// whose native library is the controller's software and is not here; so the kernel robot is missing (the
        /// warning names the library), the forward transformation gives no position and the inverse asks for
        /// parameters. A robot on another
        /// controller gets the built-in chain: its two points (forward of two axis sets, each with the posture it
        /// computes) are solved back by the inverse to axis values that reach the same points.
        /// </summary>
        [Fact]
        public void ShellConfigurationTransformsTwoPointsOfASixAxisRobot()
        {
            using (var framework = this.Start())
            {
                var store = framework.GetService<IObjectStore>();
                var factory = (IKinTransFactory)framework.GetComponent("TransformationComponent");
                // The component is also registered as the IKinTransFactory service, and both
                // lookups return the same object.
                Assert.Same(factory, framework.GetService<IKinTransFactory>());

                IKinematicMachine krc = this.AddRobot(store, "KRC1", "KRC4", "8.6.3");
                string mada = Directory.CreateDirectory(Path.Combine(this.folder, "Mada")).FullName;
                // The machine data directory holds only a minimal $machine.dat whose data block is
                // empty.
                File.WriteAllText(Path.Combine(mada, "$machine.dat"), "DEFDAT $MACHINE\r\nENDDAT\r\n");
                new AddMadaDirToMachineCommand(store) { KinematicMachine = krc, KRCType = "KRC4", Version = new Version(8, 6, 3), MadaSourceDirectory = new DirectoryInfo(mada) }.Execute();
                var warnings = new WarningListener();
                // The listener collects trace output only while GetForward runs. The finally block
                // removes it even if the call throws, so later code doesn't keep writing into it.
                Trace.Listeners.Add(warnings);
                IKinTransForward kernelForward;
                try
                {
                    kernelForward = factory.GetForward(krc);
                }
                finally
                {
                    Trace.Listeners.Remove(warnings);
                }

                Assert.Contains(warnings.Messages, m => m.Contains("BelneVel.KernelSystem8.6"));
                // A second call returns the same instance, so the factory keeps one forward
                // transformation per machine.
                Assert.Same(kernelForward, factory.GetForward(krc));
                Assert.Equal(Frame.Zero, kernelForward.Transform(Axes(krc, 0, -90, 90, 0, 0, 0), Frame.Zero, Frame.Zero, null));
                Assert.Equal(KinTransStatusForward.NoPositionInformation, kernelForward.KinematicStatus);
                IKinTransInverse kernelInverse = factory.GetBackward(krc);
                Assert.Empty(kernelInverse.Transform(new Frame(1000, 0, 1000, 0, 90, 0), Frame.Zero, Frame.Zero, null));
                Assert.Equal(KinTransStatusInverse.TooLittleParameter, kernelInverse.KinematicStatus);

                // This controller has a different type, which gives the robot the built-in chain
                // instead of the kernel's transformation.
                IKinematicMachine robot = this.AddRobot(store, "VKRC1", "VKRC2", "V5.4.0");
                IKinTransForward forward = factory.GetForward(robot);
                IKinTransInverse inverse = factory.GetBackward(robot);
                Frame tool = new Frame(0, 0, 150, 0, 0, 0);
                // Each point is six axis values in node order. The tool is offset 150 along Z.
                foreach (double[] point in new[] { new double[] { 10, -80, 70, 20, 30, 40 }, new double[] { -35, -60, 100, -15, 50, -20 } })
                {
                    Frame position = forward.Transform(Axes(robot, point), tool, Frame.Zero, null);
                    // The inverse receives the MotionSpecifier from the forward call for this same
                    // point, read before the check transform below runs.
                    Dictionary<IKinematicNode, double> solved = inverse.Transform(position, tool, Frame.Zero, forward.MotionSpecifier);
                    Assert.Equal(KinTransStatusInverse.Ok, inverse.KinematicStatus);
                    // The solved axis values are not compared with the inputs. Only the reached
                    // position is compared, to 3 decimal places, and orientation is not checked.
                    Frame reached = forward.Transform(solved, tool, Frame.Zero, null);
                    Assert.Equal(position.X, reached.X, 3);
                    Assert.Equal(position.Y, reached.Y, 3);
                    Assert.Equal(position.Z, reached.Z, 3);
                }

                // A target 100000 along X gives an empty result and the Unreachable status.
                Assert.Empty(inverse.Transform(new Frame(100000, 0, 0, 0, 0, 0), tool, Frame.Zero, null));
                Assert.Equal(KinTransStatusInverse.Unreachable, inverse.KinematicStatus);
            }
        }

        /// <summary>
        /// Trace can write from other threads, hence the lock on the list. WriteLine forwards to
        /// Write, so every message lands in one list.
        /// </summary>
        private sealed class WarningListener : TraceListener
        {
            public List<string> Messages { get; } = new List<string>();

            public override void Write(string message)
            {
                lock (this.Messages)
                {
                    this.Messages.Add(message);
                }
            }

            public override void WriteLine(string message)
            {
                this.Write(message);
            }
        }

        /// <summary>
        /// Pairs the values with the KinematicNodes by index. Fewer values than nodes throws an
        /// index error, and extra values are ignored.
        /// </summary>
        private static Dictionary<IKinematicNode, double> Axes(IKinematicMachine robot, params double[] values)
        {
            return robot.KinematicNodes.Select((node, i) => new { node, i }).ToDictionary(p => p.node, p => values[p.i]);
        }

        private SyritiaComponentFramework Start()
        {
            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ShippedConfig));
            // Only these components stay. Each is asserted to be in the shipped file, so a renamed
            // entry fails here rather than at Init.
            string[] components = { "UIFramework", "ObjectStore", "KernelSystemProviderFactory", "TransformationComponent", "BelneVel.KinematicTransformations.SixAxisRobot", "BelneVel.KinematicTransformations.ForwardSerial" };
            foreach (string name in components)
            {
                Assert.Contains("<Component Name=\"" + name + "\"", text);
            }

            // Removes each self-closing Component entry whose Name is not in the list, together
            // with its leading whitespace. For example, an entry <Component Name="Other" .../>
            // disappears. Entries written with a separate closing tag don't match the pattern and
            // stay.
            text = Regex.Replace(text, "\\s*<Component Name=\"([^\"]*)\"[^>]*/>", m => components.Contains(m.Groups[1].Value) ? m.Value : string.Empty);
            string config = Path.Combine(this.folder, "WorkVisual.exe.config");
            File.WriteAllText(config, text);
            StandardUIFramework.GetMainForm();
            var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config"));
            // AtomsServices is not in the kept list, so it is added here as an instance before
            // Init.
            framework.Add(new AtomsServicesComponent(), "AtomsServices");
            // The assembly is loaded by name before Init, so its types are already in the
            // AppDomain when the components start.
            Assembly.Load("BelneVel.AtomsImpl");
            framework.Init();
            // AddRobot needs an open solution to add domain objects to.
            framework.GetService<IObjectStore>().Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            return framework;
        }

        private IKinematicMachine AddRobot(IObjectStore store, string name, string type, string firmware)
        {
            // The first call creates the cell and later calls reuse it, so both robots share one
            // cell.
            var cell = store.DomainObjectManager.GetDomainObject<ICell>()
                ?? (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var controller = store.CreateDomainObject<IDeviceController>(name);
            controller.ControllerType = type;
            controller.FirmwareVersion = firmware;
            cell.DeviceControllers.Add(controller);
            var robot = store.CreateDomainObject<IKinematicMachine>(name + "_Robot");
            robot.KinematikType = KinematicTypeEnum.SER;
            cell.PhysicalObjects.Add(robot);
            // The robot is linked both ways: it is a physical object of the cell and an active
            // device of the controller.
            controller.ActiveDevices.Add(robot);
            foreach (Frame origin in Geometry)
            {
                robot.KinematicNodes.AddNew().Origin = origin;
            }

            return robot;
        }
    }
}
