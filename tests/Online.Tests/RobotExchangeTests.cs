using System;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.IO;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard;
using Moq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace Online.Tests
{
    /// <summary>
    /// The robot exchange of the runtime tools (031), behind the domain check, through its logic class
    /// (<see cref="RobotExchangeLogic"/>) on a project with two controllers and a robot on each, with 076's
    /// commands. The machine catalog (143, robot variants per controller) and the catalog service are the
    /// test's: the product's robot catalogs are not here.
    /// </summary>
    public class RobotExchangeTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "RobotExchange" + Guid.NewGuid().ToString("N"));

        public RobotExchangeTests()
        {
            // The store finds the atoms' implementations among the loaded assemblies.
            System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose() => Directory.Delete(this.folder, true);

        /// <summary>
        /// Each controller's robot is replaced by the catalog robot's variant for that controller (its
        /// generation asked for), and the controller whose RDC does not fit the new robot's preferred RDC gets
        /// the catalog's micro-RDC in its place; the other keeps its component.
        /// </summary>
        [Fact]
        public void EachControllerGetsTheNewRobotsVariantAndAnRdcThatFitsIt()
        {
            // The shell's store serves the atoms services (the open cell) and 076's commands through its component's site.
            var atomsServices = new Mock<IAtomsServices>();
            var site = new ShellSite(atomsServices.Object);
            var store = new Store(new System.ComponentModel.Component { Site = site });
            site.Commands = CommandProvider.GetInstance(store);
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var krc4 = Controller(store, cell, "KRC1", "C4", "RDC");
            var krc5 = Controller(store, cell, "KRC2", "C5", "micro-RDC");
            var kept = krc5.ControllerComponents.Single();

            var catalogStore = new Store();
            catalogStore.Solution.NewCatalog(Path.Combine(this.folder, "LandaliaControllers.afc"));
            var microRdc = catalogStore.CreateDomainObject<IControllerComponent>("micro-RDC");
            microRdc.ComponentType = "micro-RDC";
            microRdc.DisplayName = "micro-RDC";
            catalogStore.DomainObjectManager.WorkingCatalog.SubFolders.AddNew("Components").Contents.Add((IObject)microRdc);

            var catalogs = new Mock<ICatalogService>();
            catalogs.Setup(c => c.GetCatalogsPath()).Returns(this.folder);
            catalogs.Setup(c => c.ContainsCatalog(It.IsAny<string>())).Returns(true);
            catalogs.Setup(c => c.GetCatalog("Robots")).Returns(new Mock<ICatalog>().Object);
            catalogs.Setup(c => c.GetElements<IControllerComponent>("LandaliaControllers")).Returns(new[] { microRdc });

            var generations = new System.Collections.Generic.List<ControllerGenerationType>();
            var variant = new Mock<IKinematicMachineVariantReference>();
            // The variant's robot is not in the cell: 076's AddPhysicalObjectToCellCommand copies it there through the
            // solution's clipboard catalog "clpcat".
            variant.Setup(v => v.CreateKinematicMachine(store)).Returns(() => Robot(store, "KR_NEW", "MicroRdc"));
            var machine = new Mock<IKinematicMachineReference>();
            machine.Setup(m => m.GetVariant(It.IsAny<ControllerGenerationType>(), It.IsAny<ControllerFirmwareType>(), It.IsAny<string>(), It.IsAny<SupplyVoltage>(), It.IsAny<KinematicMachineSelectionMode>()))
                .Callback((ControllerGenerationType g, ControllerFirmwareType f, string v, SupplyVoltage s, KinematicMachineSelectionMode m) => generations.Add(g))
                .Returns(variant.Object);
            var handler = new Mock<IMachinesCatalogHandler>();
            handler.Setup(h => h.GetMachine("KR_NEW")).Returns(machine.Object);
            var machineCatalogs = new Mock<IMachineCatalogService>();
            machineCatalogs.Setup(s => s.GetMachinesCatalogHandler(It.IsAny<ICatalog>())).Returns(handler.Object);

            atomsServices.Setup(a => a.TheCell).Returns(cell);

            var container = new Container();
            container.Register<ICatalogService>(c => catalogs.Object);
            container.Register<IAtomsServices>(c => atomsServices.Object);
            container.Register<ICommandProvider>(c => site.Commands);
            container.Register<IFileSystemAccess>(c => new FileSystemAccess());
            container.Register<IMachineCatalogService>(c => machineCatalogs.Object);
            container.Register<IObjectStore>(c => store);

            var logic = new RobotExchangeLogic(container);
            logic.LoadDefaultCatalogs();
            logic.ChangeRobotsInAllDeviceControllers("KR_NEW");

            Assert.Equal(2, generations.Count);
            Assert.Equal(ControllerGenerationType.Krc4, generations[0]);
            Assert.Equal(ControllerGenerationType.Krc5, generations[1]);
            foreach (var controller in new[] { krc4, krc5 })
            {
                var robot = Assert.Single(controller.ActiveDevices.OfType<IKinematicMachine>());
                Assert.Equal("KR_NEW", robot.Name);
                Assert.Equal("micro-RDC", Assert.Single(controller.ControllerComponents).ComponentType);
            }

            Assert.Same(kept, krc5.ControllerComponents.Single());
            Assert.DoesNotContain(cell.PhysicalObjects.OfType<IKinematicMachine>(), m => m.Name == "KR_OLD");
        }

        private static IDeviceController Controller(IObjectStore store, ICell cell, string name, string generation, string rdc)
        {
            var controller = store.CreateDomainObject<IDeviceController>(name);
            controller.ControllerGeneration = generation;
            controller.FirmwareVersion = "8.6.0";
            cell.DeviceControllers.Add(controller);
            var component = store.CreateDomainObject<IControllerComponent>(rdc);
            component.ComponentType = rdc;
            component.DisplayName = rdc;
            controller.ControllerComponents.Add(component);
            var robot = Robot(store, "KR_OLD", "Rdc1");
            cell.PhysicalObjects.Add(robot);
            controller.ActiveDevices.Add(robot);
            return controller;
        }

        private static IKinematicMachine Robot(IObjectStore store, string name, string preferredRdc)
        {
            var robot = store.CreateDomainObject<IKinematicMachine>(name);
            robot.KinematicNodeGroups.AddNew("MainAxes").PropertiesRoot.CreateProperty("Mada/Krc/GroupType", KinematicGroupType.MainAxisModel.ToString());
            robot.PropertiesRoot.CreateProperty("PreferredRdc", preferredRdc);
            return robot;
        }

        /// <summary>The site of the shell's object store component: it serves the atoms services and the commands.</summary>
        private sealed class ShellSite : System.ComponentModel.ISite
        {
            private readonly IAtomsServices atomsServices;

            public ShellSite(IAtomsServices atomsServices) => this.atomsServices = atomsServices;

            public System.ComponentModel.IComponent Component => null;

            public System.ComponentModel.IContainer Container => null;

            public bool DesignMode => false;

            public string Name { get; set; }

            public ICommandProvider Commands { get; set; }

            public object GetService(Type serviceType) =>
                serviceType == typeof(IAtomsServices) ? this.atomsServices : serviceType == typeof(ICommandProvider) ? this.Commands : null;
        }
    }
}
