using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.MadaConfiguration.BrakeTest;
using BelneVel.MadaConfiguration.BrakeTestChecksum;
using BelneVel.MadaConfiguration.Tracing;
using BelneVel.MadaConfiguration.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual;
using BelneVel.MadaConfiguration.WorkVisual.Contracts.BrakeTestSettings.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.BrakeTestSettings;
using BelneVel.ProjectAnalysis.Ioc;
using Syritia.Components;
using Syritia.Documents;
using Syritia.ObjectStore;
using Xunit;

namespace MadaConfig.Tests
{
    public class BrakeTestSettingsTests : IDisposable
    {
        private const string ShippedConfig = "../../../../bin/WorkVisual.exe.config";

        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "BrakeTestSettings" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The brake test settings component, started from the shell's shipped configuration, makes the settings of a
        /// controller with a robot as its editor does (its window is WPF, so the view model is followed): switching
        /// the brake test on changes the checksum and makes the settings dirty; saving writes the switch into the
        /// controller and the checksum of a settings editor made afresh equals the saved one. The shipped document providers
        /// hand the settings editor's document type to this component.
        /// </summary>
        [Fact]
        public void BrakeTestSwitchedOnChangesTheChecksumAndIsSavedIntoTheController()
        {
            string config = this.ShellConfigWith("ObjectStore", "BrakeTestSettings");
            using (var framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "user.config")))
            {
                framework.Add(new AtomsServicesComponent(), "AtomsServices");
                Assembly.Load("BelneVel.AtomsImpl");
                framework.Init();
                var component = (BrakeTestSettingsComponent)framework.GetComponent("BrakeTestSettings");
                // The shell's UI framework finds the editor of the settings (document type "braketestsettingseditor") so.
                var providers = (DocumentProviderConfiguration[])framework.GetService<ISyritiaConfigurationService>().ReadConfiguration("Syritia.Documents.DocumentProviders");
                Assert.Same(component, framework.GetComponent(providers.Single(p => p.DocumentTypes.Split(' ').Contains("braketestsettingseditor")).Provider));
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                var controller = store.CreateDomainObject<IDeviceController>("KRC1");
                controller.DisplayName = "KRC1";
                controller.FirmwareVersion = "8.6.0";
                cell.DeviceControllers.Add(controller);
                var robot = store.CreateDomainObject<IKinematicMachine>("Robot");
                cell.PhysicalObjects.Add(robot);
                for (int axis = 1; axis <= 6; axis++)
                {
                    robot.KinematicNodes.AddNew("A" + axis).MasterDrive = store.CreateDomainObject<IDrive>("Drive" + axis);
                }

                controller.ActiveDevices.Add(robot);

                var settings = OpenSettings(component, controller);
                Assert.False(settings.IsBrakeTestActive);
                Assert.Equal(6, settings.KinematicNodes.Count);
                string before = settings.SavedChecksum;
                Assert.False(settings.IsDirty);

                settings.IsBrakeTestActive = true;

                Assert.True(settings.IsDirty);
                Assert.NotEqual(before, settings.Checksum);
                string switchedOn = settings.Checksum;

                settings.Save();

                Assert.False(settings.IsDirty);
                Assert.True(controller.PropertiesRoot.Nodes["BrakeTestSettings"].GetValue("BrakeTestEnabled", false));
                var reopened = OpenSettings(component, controller);
                Assert.True(reopened.IsBrakeTestActive);
                Assert.Equal(switchedOn, reopened.SavedChecksum);
            }
        }

        /// <summary>
        /// A controller with a robot of six axes and a track of ten, sixteen axes in all: the brake test set through
        /// the initial configuration on the sixteenth axis is stored on that axis and read back as bit 15 of the mask.
        /// </summary>
        [Fact]
        public void BrakeTestOnTheSixteenthAxisIsReadBackAsBit15()
        {
            using (var framework = ShellConfig.Start(this.folder, "ObjectStore"))
            {
                var store = framework.GetService<IObjectStore>();
                store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
                var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
                var controller = store.CreateDomainObject<IDeviceController>("KRC1");
                controller.DisplayName = "KRC1";
                controller.FirmwareVersion = "8.6.0";
                cell.DeviceControllers.Add(controller);
                AddMachine(controller, cell, "Robot", "A", 6);
                var track = AddMachine(controller, cell, "Track", "E", 10);
                var configurator = new BrakeTestConfigurator();

                configurator.SetInitialBrakeTestConfiguration(controller, 1 << 15, 46, true);

                Assert.True(track.KinematicNodes["E10"].PropertiesRoot.GetValue<bool>("Mada/Krc/BrakeTestActivated"));
                Assert.False(track.KinematicNodes["E9"].PropertiesRoot.GetValue<bool>("Mada/Krc/BrakeTestActivated"));
                Assert.Equal(1 << 15, configurator.GetBrakeTestConfiguration(controller, false, false).ActivatedAxesBitMask);
            }
        }

        /// <summary>A machine of the catalog version the brake test takes, with the named axes, active on the controller.</summary>
        private static IKinematicMachine AddMachine(IDeviceController controller, ICell cell, string name, string axisPrefix, int axes)
        {
            var machine = controller.GetService<IObjectStore>().CreateDomainObject<IKinematicMachine>(name);
            machine.Version = new Version(8, 6, 0);
            cell.PhysicalObjects.Add(machine);
            for (int axis = 1; axis <= axes; axis++)
            {
                machine.KinematicNodes.AddNew(axisPrefix + axis).PropertiesRoot.CreateProperty("Mada/Krc/BrakeTestActivated", false);
            }

            controller.ActiveDevices.Add(machine);
            return machine;
        }

        /// <summary>
        /// The settings the component's OpenBrakeTestSettingsEditor command makes for a controller before it opens their
        /// (WPF) editor, through the same public classes and the services of the component's type loader: the brake test
        /// configuration read from the controller, the view model with the controller's services, its axes from the
        /// adapter creator, saved once with the checksum of that state (Save takes it as the saved checksum).
        /// </summary>
        private static BrakeTestSettingsEditorViewModel OpenSettings(BrakeTestSettingsComponent component, IDeviceController controller)
        {
            BrakeTestConfiguration configuration = new BrakeTestConfigurator().GetBrakeTestConfiguration(controller, false, false);
            var settings = new BrakeTestSettingsEditorViewModel(
                controller,
                component.AtomsServices.GetDeviceControllerServices(controller),
                component.ObjectStore,
                component.TypeLoader.Resolve<IChecksumCalculator>(),
                new WorkVisualEnvironmentContext(controller),
                component.TypeLoader.Resolve<IMadaLogger>(),
                configuration.BrakeTestCycleTime,
                configuration.BrakeTestEnabled);
            foreach (KinematicNodeAdapter adapter in component.TypeLoader.Resolve<IKinematicNodeAdapterCreator>().CreateKinematicNodeAdapters(controller.GetKinematicMachines()))
            {
                settings.KinematicNodes.Add(adapter);
            }

            settings.UpdateChecksum();
            settings.Save();
            return settings;
        }

        /// <summary>The shipped configuration of the shell, with only the named components, written into the test's folder.</summary>
        private string ShellConfigWith(params string[] components)
        {
            string text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ShippedConfig));
            foreach (string name in components)
            {
                Assert.Contains("<Component Name=\"" + name + "\"", text);
            }

            text = Regex.Replace(text, "\\s*<Component Name=\"([^\"]*)\"[^>]*/>", m => components.Contains(m.Groups[1].Value) ? m.Value : string.Empty);
            string config = Path.Combine(this.folder, "WorkVisual.exe.config");
            File.WriteAllText(config, text);
            return config;
        }
    }
}
