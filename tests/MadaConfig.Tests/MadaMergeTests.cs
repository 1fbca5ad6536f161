using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.MachinesCatalog;
using BelneVel.MadaConfiguration.WorkVisual.Merge;
using BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels;
using BelneVel.Merge;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;
using Moq;
using Xunit;

namespace MadaConfig.Tests
{
    public class MadaMergeTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "MadaMerge" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Merge machine data: the machine-data context of the shell's <c>BelneVel.Merge.Context</c> section, made as
        /// 195's merge container makes the configured contexts, compares the robots of two projects whose controllers
        /// differ in A1's lower software bound: it is offered for the pair and its preview sees the change. The merge
        /// itself (<c>PrepareMerge</c>, <c>CompleteMerge</c>) hands its work to <c>TheApplication.Synchronize</c>,
        /// whose class Mono cannot load (README).
        /// </summary>
        [Fact]
        public void MachineDataMergePreviewSeesTheChangedSoftwareBound()
        {
            using (var framework = ShellConfig.Start(this.folder, "ObjectStore", "Diff", "MadaConfiguration"))
            {
                var sourceStore = framework.GetService<IObjectStoreManager>().Create();
                var source = NewProject(sourceStore, Path.Combine(this.folder, "Other.wvs"), -160);
                var target = NewProject(framework.GetService<IObjectStore>(), Path.Combine(this.folder, "Cell.wvs"), -170);

                var container = new Container(framework);
                container.Register<IDeviceController>(target);
                var types = ((MergeContextConfiguration[])framework.GetService<ISyritiaConfigurationService>().ReadConfiguration("BelneVel.Merge.Context")).Select(x => x.Type);
                var context = new InterfaceLoader(container, OutputWindow.GetInstance("BelneVel.Merge")).LoadTypes<IMergeContext>(types, e => true).OfType<MadaMergeContext>().Single();

                Assert.True(context.IsAvailable(target, source).Available);
                Assert.Equal(MergeChangeType.HasChanges, context.ComputePreview(target, source).ChangeType);
            }
        }

        /// <summary>
        /// Machine data update from the cell configuration's menu item (145 <c>CellConfigurationContextMenu</c>, which
        /// holds WPF types, takes the item of the shared <c>TreeViews.SelectionDependantContextMenu</c> that the shell's
        /// configuration lists, from the UI framework's context menu manager; the item takes the command's state, and
        /// its click runs the command without parameters on the selection the diagram sets): the selected robot, copied from the catalog "Robots", takes the data of that
        /// catalog machine's variant for its controller (143's reference of an object store catalog machine); the
        /// command refuses a unit of other axes. The
        /// machines catalog service is the test's: 143's <c>MachineCatalogService</c> makes each catalog's handler in a
        /// method that also creates <c>MachinesCatalogHandler</c>, whose image cache holds WPF <c>ImageSource</c>s, so
        /// Mono cannot compile it.
        /// </summary>
        [Fact]
        public void MachineDataUpdateOfTheSelectedRobotTakesItsCatalogMachinesData()
        {
            using (var framework = ShellConfig.Start(this.folder, "UIFramework", "ObjectStore", "Diff", "MadaConfiguration"))
            {
                var stores = framework.GetService<IObjectStoreManager>();
                string catalogFile = Path.Combine(this.folder, "Robots.afc");
                var catalogStore = stores.Create();
                using (var transaction = new OsTrans(catalogStore, "Catalog"))
                {
                    catalogStore.Solution.NewCatalog(catalogFile);
                    catalogStore.Solution.WorkingCatalog.Add((IObject)ForController(NewRobot(catalogStore, "KR6", -160, 6)));
                    transaction.EndUpdate();
                }

                catalogStore.Solution.Save();
                catalogStore.Solution.Close();
                var store = framework.GetService<IObjectStore>();
                var controller = NewProject(store, Path.Combine(this.folder, "Cell.wvs"), -170);
                store.Solution.AddCatalog(catalogFile);
                var inCatalog = store.Solution.Catalogs["Robots"].GetChildren<IKinematicMachine>().Single();
                var robot = TakenFromCatalog(store, inCatalog, controller);
                Assert.Equal(CommandStates.Disabled, framework.GetCommand("DiffComponent.MachineDataUpdate").GetCommandState(null, robot, NewRobot(store, "Track", -160, 1)));
                var handler = new Mock<IMachinesCatalogHandler>();
                handler.Setup(h => h.GetMachine("KR6")).Returns(new OsKinematicMachineReference(inCatalog));
                framework.Add(new MachineCatalogs(Mock.Of<IMachineCatalogService>(m => m.GetMachinesCatalogHandler(store.Solution.Catalogs["Robots"]) == handler.Object)));
                var ui = framework.GetService<IUIFramework2>();
                var menus = framework.GetService<ISyritiaContextMenuManager2>();

                Assert.Equal(CommandStates.Disabled, MachineDataUpdateItem(menus).Status);
                ui.SelectedObject = new SelectionObject(robot);
                var item = MachineDataUpdateItem(menus);
                Assert.Equal(CommandStates.Enabled, item.Status);
                ((SyritiaContextMenuItem)item).PerformClick();

                Assert.Equal(-160, LowerBound(controller));
                Assert.Same(robot, Robot(controller));
                Assert.Equal("Cell robot", robot.DisplayName);
                Assert.True(robot.ContainsProperty(DomainObjectExtensions.OriginalCatalogPathName));
                Assert.Equal(-160, inCatalog.KinematicNodes["A1"].PropertiesRoot.GetValue("Mada/SoftwareBoundLower", 0.0));
            }
        }

        /// <summary>The machine data update item of the shared menu, taken as 145's cell configuration menu takes it.</summary>
        private static ISyritiaContextMenuItem MachineDataUpdateItem(ISyritiaContextMenuManager2 menus)
        {
            return menus.GetContextMenu("TreeViews.SelectionDependantContextMenu").Items.Single(i => i.CommandName == "DiffComponent.MachineDataUpdate");
        }

        /// <summary>The shell's component serving the machines catalog service (here the test's).</summary>
        private sealed class MachineCatalogs : System.ComponentModel.Component, IServiceProvider
        {
            private readonly IMachineCatalogService service;

            public MachineCatalogs(IMachineCatalogService service)
            {
                this.service = service;
            }

            object IServiceProvider.GetService(Type serviceType)
            {
                return serviceType == typeof(IMachineCatalogService) ? this.service : null;
            }
        }

        /// <summary>The robot marked as a variant for a KRC4 with KSS 8.6, as catalog robots and their copies are.</summary>
        private static IKinematicMachine ForController(IKinematicMachine robot)
        {
            robot.SetControllerGeneration(ControllerGenerationType.Krc4);
            robot.SetFirmwareType(ControllerFirmwareType.Kss);
            robot.SetFirmwareVersion("8.6.0");
            return robot;
        }

        /// <summary>
        /// The project's robot replaced by a copy of the catalog machine as the program takes one over (product name and
        /// catalog path kept), renamed and with A1's lower software bound changed to -170 since.
        /// </summary>
        private static IKinematicMachine TakenFromCatalog(IObjectStore store, IKinematicMachine inCatalog, IDeviceController controller)
        {
            var old = Robot(controller);
            controller.ActiveDevices.Remove(old);
            var cell = store.DomainObjectManager.GetDomainObjects<ICell>().Single();
            cell.PhysicalObjects.Remove(old);
            var robot = (IKinematicMachine)store.DomainObjectManager.Copy(inCatalog);
            cell.PhysicalObjects.Add(robot);
            controller.ActiveDevices.Add(robot);
            robot.DisplayName = "Cell robot";
            robot.ProductName = "KR6";
            robot.SetProperty(DomainObjectExtensions.OriginalCatalogPathName, "/Robots" + store.DomainObjectManager.GetPath(inCatalog).Replace('\\', '/'));
            robot.KinematicNodes["A1"].PropertiesRoot.SetValue("Mada/SoftwareBoundLower", -170.0);
            return robot;
        }

        private static IKinematicMachine Robot(IDeviceController controller)
        {
            return controller.ActiveDevices.OfType<IKinematicMachine>().Single();
        }

        private static double LowerBound(IDeviceController controller)
        {
            return Robot(controller).KinematicNodes["A1"].PropertiesRoot.GetValue("Mada/SoftwareBoundLower", 0.0);
        }

        /// <summary>A project with one controller and a robot of six axes, A1's lower software bound as given.</summary>
        private static IDeviceController NewProject(IObjectStore store, string path, double lowerBoundA1)
        {
            store.Solution.New(path);
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var controller = store.CreateDomainObject<IDeviceController>("KRC1");
            controller.DisplayName = "KRC1";
            controller.FirmwareVersion = "8.6.0";
            cell.DeviceControllers.Add(controller);
            var robot = NewRobot(store, "Robot", lowerBoundA1, 6);
            cell.PhysicalObjects.Add(robot);
            controller.ActiveDevices.Add(robot);
            return controller;
        }

        /// <summary>A robot of the given axes, A1's lower software bound as given, in no cell (as a catalog variant is made).</summary>
        private static IKinematicMachine NewRobot(IObjectStore store, string name, double lowerBoundA1, int axes)
        {
            var robot = store.CreateDomainObject<IKinematicMachine>(name);
            robot.DisplayName = name;
            robot.KinematicNodeGroups.AddNew("MainAxes").PropertiesRoot.CreateProperty("Mada/Krc/GroupType", KinematicGroupType.MainAxisModel.ToString());
            for (int axis = 1; axis <= axes; axis++)
            {
                var node = robot.KinematicNodes.AddNew("A" + axis);
                node.MasterDrive = store.CreateDomainObject<IDrive>("Drive" + axis);
                node.PropertiesRoot.CreateProperty("Mada/SoftwareBoundLower", axis == 1 ? lowerBoundA1 : -100.0);
                node.PropertiesRoot.CreateProperty("Mada/SoftwareBoundUpper", 100.0);
            }

            return robot;
        }
    }
}
