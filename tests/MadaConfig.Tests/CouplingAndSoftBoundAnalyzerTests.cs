using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.ProjectAnalysis;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Ioc;
using Syritia.Components;
using Syritia.ObjectStore;
using Xunit;

namespace MadaConfig.Tests
{
    public class CouplingAndSoftBoundAnalyzerTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "MadaAnalyzers" + Guid.NewGuid().ToString("N"))).FullName;

        private ICell cell;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The coupling group analyzer, loaded as the analysis component loads configured analyzers over the
        /// machine-data services of the MadaConfiguration component, reports the coupling group of the external
        /// axis whose second axis has another interpolator, and nothing once both interpolate alike.
        /// </summary>
        [Fact]
        public void CouplingGroupAnalyzerReportsTheGroupWithMixedInterpolators()
        {
            using (var framework = ShellConfig.Start(this.folder, "ObjectStore", "MadaConfiguration"))
            {
                var controller = this.NewController(framework.GetService<IObjectStore>());
                var axis = AddMachine(controller, "Track", "E1", "E2");
                axis.KinematicNodes["E1"].PropertiesRoot.CreateProperty("Mada/Interpolator", "Ipo");
                axis.KinematicNodes["E2"].PropertiesRoot.CreateProperty("Mada/Interpolator", "IpoFast");
                foreach (var node in axis.KinematicNodes)
                {
                    node.PropertiesRoot.CreateProperty("Mada/CouplingGroupId", "Group1");
                }

                var analyzer = (AnalyzerBase<IDeviceController>)Load(framework, "CouplingGroup", "CouplingGroupAnalyzer");

                var result = Assert.Single(analyzer.Analyze(controller));
                Assert.Equal(ResultType.Error, result.ResultType);
                Assert.EndsWith("KRC1#CouplingGroupWithMixedNodes", result.Id);

                axis.KinematicNodes["E2"].PropertiesRoot.CreateProperty("Mada/Interpolator", "Ipo");
                Assert.Empty(analyzer.Analyze(controller));
            }
        }

        /// <summary>
        /// The soft limits analyzer reports the one axis of a robot whose lower soft limit lies above its upper one
        /// as a mismatch (once, not for each limit), and leaves the other axes alone.
        /// </summary>
        [Fact]
        public void SoftBoundAnalyzerReportsTheAxisWhoseLimitsCross()
        {
            using (var framework = ShellConfig.Start(this.folder, "ObjectStore", "MadaConfiguration"))
            {
                var controller = this.NewController(framework.GetService<IObjectStore>());
                var robot = AddMachine(controller, "Robot", "A1", "A2", "A3");
                foreach (var node in robot.KinematicNodes)
                {
                    node.PropertiesRoot.CreateProperty("Mada/SoftwareBoundLower", node.Name == "A2" ? 50.0 : -100.0);
                    node.PropertiesRoot.CreateProperty("Mada/SoftwareBoundUpper", 20.0);
                }

                var analyzer = (AnalyzerBase<IActiveDevice>)Load(framework, "SoftBound", "SoftBoundAnalyzer");

                var result = Assert.Single(analyzer.Analyze(robot));
                Assert.Equal(ResultType.Error, result.ResultType);
                Assert.EndsWith("A2#Mismatch", result.Id);
            }
        }

        /// <summary>
        /// The machine name analyzer offers, for an external axis whose name is too long and whose first dash
        /// section is its original name, every rename proposal once instead of failing on the repeated name.
        /// </summary>
        [Fact]
        public void MachineNameAnalyzerOffersTheOriginalNameOnceWhenItIsTheFirstDashSection()
        {
            using (var framework = ShellConfig.Start(this.folder, "ObjectStore", "MadaConfiguration"))
            {
                var controller = this.NewController(framework.GetService<IObjectStore>());
                var axis = AddMachine(controller, "Track-Module-Extended-Long", "E1");
                axis.CreateProperty("OriginalName", "Track");

                var analyzer = (AnalyzerBase<IActiveDevice>)Load(framework, "MachineName", "MachineNameAnalyzer");

                var result = Assert.Single(analyzer.Analyze(axis));
                Assert.EndsWith("#MachineNameToLong", result.Id);
                Assert.Equal(
                    new[] { "Track", "Track-Module", "Track-Module-Exten_1", "Machine 1", "Track-Module-Extende" },
                    result.Solutions.Select(s => s.Tag).OfType<KeyValuePair<string, IKinematicMachine>>().Select(pair => pair.Key));
            }
        }

        /// <summary>One analyzer of 159, loaded as 070's analysis component loads the analyzers its configuration lists.</summary>
        private static IProjectAnalyzer Load(SyritiaComponentFramework framework, string name, string type)
        {
            var configuration = new ProjectAnalysisConfiguration();
            configuration.Analyzers.Add(new ProjectAnalyzerConfigElement { Name = name, Type = "BelneVel.MadaConfiguration.WorkVisual.Analyzers." + type + ", BelneVel.MadaConfiguration.WorkVisual" });
            var loaded = new List<IProjectAnalyzer>();
            new AnalyzerLoader(new Container(framework), null, AnalyzerLogger.GetInstance()).LoadAnalyzers(configuration, loaded.Add);
            return Assert.Single(loaded);
        }

        private IKinematicMachine AddMachine(IDeviceController controller, string name, params string[] axes)
        {
            var store = controller.GetService<IObjectStore>();
            var machine = store.CreateDomainObject<IKinematicMachine>(name);
            machine.DisplayName = name;
            machine.Version = new Version(8, 6, 0);
            this.cell.PhysicalObjects.Add(machine);
            foreach (string axis in axes)
            {
                machine.KinematicNodes.AddNew(axis).MasterDrive = store.CreateDomainObject<IDrive>("Drive" + axis);
            }

            controller.ActiveDevices.Add(machine);
            return machine;
        }

        private IDeviceController NewController(IObjectStore store)
        {
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            this.cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var controller = store.CreateDomainObject<IDeviceController>("KRC1");
            controller.DisplayName = "KRC1";
            controller.FirmwareVersion = "8.6.0";
            this.cell.DeviceControllers.Add(controller);
            return controller;
        }
    }
}
