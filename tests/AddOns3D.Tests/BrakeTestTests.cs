/*
 * Builds a real object store from the application config shipped next to the tests. It adds a cell
 * with one controller and a six-axis robot, then checks what the brake test page reads from them.
 * Axis 1 starts switched on and axis 6 is simulated, so the adapter reports one active switch and
 * axis 6 as not editable. The checksum calculator then computes the active and current checksums,
 * and each is compared with CalculateBrakeTestChecksum over the forced flag, an axis bit mask and
 * the cycle time. Edits to Current change only the current checksum until Activate is called on
 * every axis.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.BrakeTestChecksum;
using BelneVel.MadaConfiguration.ViewModel;
using LanviTix.BrakeTest.Enums;
using LanviTix.BrakeTest.Extensions;
using LanviTix.BrakeTest.Model;
using Syritia.Components;
using Syritia.ObjectStore;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// The brake test page's data (041) for a robot of a controller: each axis's brake test switch read from its machine
    /// data, and the checksum over the switched-on axes, the forced brake test and the cycle time (143's calculator),
    /// whose current side moves with each edit while the active side stays until it is activated.
    /// </summary>
    public class BrakeTestTests : IDisposable
    {
        /// <summary>
        /// Resolved against the test's base directory, four levels up. The test fails if this
        /// config is not there.
        /// </summary>
        private const string ShippedConfig = "../../../../095_WorkVisual/WorkVisual.exe.config";

        /// <summary>
        /// A fresh temporary folder per test instance, created with the instance and deleted with
        /// its contents in Dispose. The trimmed config, the user config and the solution file all
        /// go in it.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "BrakeTest" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void ChecksumFollowsTheSwitchedOnRealAxesAndIsKeptUntilActivated()
        {
            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ShippedConfig));
            // Removes every self-closing Component element except ObjectStore, along with its
            // leading whitespace, so only the object store and the AtomsServices component added
            // below are loaded. Elements with content do not match the pattern and are kept.
            text = Regex.Replace(text, "\\s*<Component Name=\"([^\"]*)\"[^>]*/>", m => m.Groups[1].Value == "ObjectStore" ? m.Value : string.Empty);
            string config = Path.Combine(this.folder, "WorkVisual.exe.config");
            File.WriteAllText(config, text);
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Add(new AtomsServicesComponent(), "AtomsServices");
                // Loads the implementation assembly by name before Init, so its types are already
                // in the AppDomain when the framework initialises.
                Assembly.Load("BelneVel.AtomsImpl");
                framework.Init();
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                var controller = store.CreateDomainObject<IDeviceController>("KRC1");
                controller.FirmwareVersion = "8.6.0";
                cell.DeviceControllers.Add(controller);
                var robot = store.CreateDomainObject<IKinematicMachine>("Robot");
                cell.PhysicalObjects.Add(robot);
                for (int axis = 1; axis <= 6; axis++)
                {
                    IKinematicNode node = robot.KinematicNodes.AddNew("A" + axis);
                    node.MasterDrive = store.CreateDomainObject<IDrive>("Drive" + axis);
                    // Only drive 6 gets motion driver simulation Simulated, which later makes axis
                    // 6 the one adapter that is not editable.
                    node.MasterDrive.PropertiesRoot.SetValue("Mada/MotionDriverSimulation", axis == 6 ? "Simulated" : "Off");
                    node.PropertiesRoot.SetValue("Mada/AxisType", "Rotatory");
                    // Only axis 1 starts with its brake test switched on, giving an active bit
                    // mask of 1.
                    node.PropertiesRoot.SetValue("Mada/Krc/BrakeTestActivated", axis == 1);
                }

                controller.ActiveDevices.Add(robot);

                // The robot as the brake test page lists the controller's active devices.
                var machine = new KinematicMachineAdapter(robot);
                var axes = machine.KinematicNodeAdapters.ToList();
                Assert.Equal(new[] { true, false, false, false, false, false }, axes.Select(a => a.IsBrakeTestEnabled.Active));
                Assert.Equal(AxisType.Rotatory, axes[0].AxisType);
                Assert.True(axes[0].IsEditable);
                Assert.False(axes[5].IsEditable);

                // The calculator reads machine data through a parameters factory built over the
                // store's property accessor, with null as the factory's second argument.
                var calculator = new ChecksumCalculator(new ParametersFactory(PropertiesAccessorFactory.GetInstance(store), null));
                var context = new WorkVisualEnvironmentContext(controller);
                var machines = new[] { machine };
                var forced = new BrakeTestProperty<bool>(false);
                var cycleTime = new BrakeTestProperty<double>(46);
                // Forced off, cycle time 46 and only axis 1 active, so the active checksum must
                // equal the raw checksum for mask 1.
                string active = calculator.CalculateActiveBrakeTestChecksum(machines, forced, cycleTime, context);
                Assert.Equal(calculator.CalculateBrakeTestChecksum(false, 1, 46), active);

                // Axis 2 switched on: bits 0 and 1; the simulated axis 6 keeps its bit at 0.
                axes[1].IsBrakeTestEnabled.Current = true;
                axes[5].IsBrakeTestEnabled.Current = true;
                // The current checksum takes each axis's Current value. Axes 1 and 2 give 1 + 2 =
                // 3, with forced still off and cycle time still 46.
                string current = calculator.CalculateCurrentBrakeTestChecksum(machines, forced, cycleTime, context);
                Assert.Equal(calculator.CalculateBrakeTestChecksum(false, 3, 46), current);
                // With some axes on and others off, the machine-level current switch is expected
                // to be null rather than true or false.
                Assert.Null(machine.IsCurrentBrakeTestsEnabled);
                // The edits touched only Current, so the active checksum still equals the one
                // computed before them.
                Assert.Equal(active, calculator.CalculateActiveBrakeTestChecksum(machines, forced, cycleTime, context));

                // Activating every axis moves the edited values to the active side, so the active
                // checksum must now match the current one computed above.
                axes.ForEach(a => a.IsBrakeTestEnabled.Activate());
                Assert.Equal(current, calculator.CalculateActiveBrakeTestChecksum(machines, forced, cycleTime, context));
            }
        }
    }
}
