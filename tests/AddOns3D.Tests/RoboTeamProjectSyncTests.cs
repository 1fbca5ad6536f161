/*
 * Checks that the RoboTeam project sync mirrors a scene robot network into the cell. A real object
 * store opens a solution in a temp folder and holds a cell with two KRC4 controllers. Two robots
 * are mapped through the atoms resolver to devices of those controllers. Raising RobotNetworkAdded
 * after Initialize should produce one cell network with one team that lists both controllers.
 * Scene objects keep properties in a per-object table, so a second raise finds the stored path and
 * adds nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using LanviTix.AtomsUtils;
using LanviTix.ProgrammingCore.RoboTeam;
using LanviTix.RoboTeam.ProjectSync;
using Moq;
using Syritia.Components;
using TelveVo.Create3D;
using Xunit;
using SimRoboTeam = LanviTix.ProgrammingCore.RoboTeam.IRoboTeam;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 147's project sync (the plug-in the host composes): a robot network of the scene with a team of the
    /// robots of two controllers becomes the cell's robots network with that team.
    /// </summary>
    public class RoboTeamProjectSyncTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own GUID-named
        /// folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "RoboTeamProjectSyncTests" + Guid.NewGuid().ToString("N"));

        public RoboTeamProjectSyncTests()
        {
            Directory.CreateDirectory(this.folder);

            // The store finds the atoms' implementations among the loaded assemblies, as in the program.
            System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
        }

        public void Dispose()
        {
            // Dispose runs after each test and removes the solution folder recursively.
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void ATeamOfTheRobotsOfTwoControllersBecomesTheCellsRoboTeam()
        {
            var store = new Store();
            // A solution file has to be created in the folder before domain objects are added.
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var krc1 = store.CreateDomainObject<IDeviceController>("KRC1");
            var krc2 = store.CreateDomainObject<IDeviceController>("KRC2");
            cell.DeviceControllers.Add(krc1);
            cell.DeviceControllers.Add(krc2);
            // Both controllers get the same type, and the chained assignment sets krc2 first and
            // then krc1.
            krc1.ControllerType = krc2.ControllerType = "KRC4"; // a controller type that supports RoboTeam

            // The robots serve only as keys for the resolver and as team members.
            var robot1 = new Mock<ISimComponent>().Object;
            var robot2 = new Mock<ISimComponent>().Object;
            var atomsResolver = new Mock<IAtomsResolver>();
            // Each robot resolves to a device whose Controller is one of the cell's controllers,
            // which is how the team's controllers are found.
            atomsResolver.Setup(r => r.GetDomainObject<IActiveDevice>(robot1)).Returns(Device(krc1));
            atomsResolver.Setup(r => r.GetDomainObject<IActiveDevice>(robot2)).Returns(Device(krc2));

            // The team and network can hold properties, so the sync can write back the path of the
            // cell object it made.
            var team = PropertyContainer<SimRoboTeam>();
            team.SetupGet(t => t.Name).Returns("Team1");
            team.SetupGet(t => t.SharedPendant).Returns(true);
            team.SetupGet(t => t.Semaphores).Returns(new LanviTix.ProgrammingCore.RoboTeam.ISemaphore[0]);
            team.Setup(t => t.GetMembers()).Returns(new[] { robot1, robot2 });
            var network = PropertyContainer<IRobotNetwork>();
            network.SetupGet(n => n.Name).Returns("Network1");
            network.Setup(n => n.GetRoboTeams()).Returns(new[] { team.Object });
            // The network itself has no members, so the cell team's controllers can only come from
            // the team's members.
            network.Setup(n => n.GetMembers()).Returns(new ISimComponent[0]);

            var atomsServices = new Mock<IAtomsServices>();
            atomsServices.SetupGet(a => a.TheCell).Returns(cell);
            atomsServices.SetupGet(a => a.ObjectStore).Returns(store);
            var framework = new Mock<ISyritiaComponentFramework>();
            // Services are looked up through IServiceProvider, so GetService is set up on that
            // view of the same object.
            framework.As<IServiceProvider>().Setup(f => f.GetService(typeof(IAtomsServices))).Returns(atomsServices.Object);
            framework.As<IServiceProvider>().Setup(f => f.GetService(typeof(ICommandProvider))).Returns(CommandProvider.GetInstance(store));
            var roboTeamManager = new Mock<IRoboTeamManager>();

            // Initialize must come before the event is raised, or the sync does not react to
            // RobotNetworkAdded.
            var sync = new RobotNetworkProjectSync(new Mock<IApplication>().Object, roboTeamManager.Object, atomsResolver.Object, framework.Object);
            sync.Initialize();
            roboTeamManager.Raise(m => m.RobotNetworkAdded += null, new RobotNetworkEventArgs(network.Object));

            var cellNetwork = Assert.Single(cell.RobotNetworks);
            Assert.Equal("Network1", cellNetwork.DisplayName);
            var cellTeam = Assert.Single(cellNetwork.RoboTeams);
            Assert.Equal("Team1", cellTeam.DisplayName);
            // The controllers are in the order of the team's members, robot1 then robot2.
            Assert.Equal(new[] { krc1, krc2 }, cellTeam.Controllers.ToArray());
            // SharedPendant true on the scene team maps to IsSharedPendantDisabled false on the
            // cell team.
            Assert.False(cellTeam.IsSharedPendantDisabled);

            // The scene's network and team now name their counterparts, so a second sync finds them instead of adding more.
            Assert.Equal(store.DomainObjectManager.GetPath(cell, cellNetwork), network.Object.GetProperty("WoVNetworkSystemPath").Value);
            // The same network is raised again. The stored path leads the sync to the existing
            // cell network, so the counts stay at one.
            roboTeamManager.Raise(m => m.RobotNetworkAdded += null, new RobotNetworkEventArgs(network.Object));
            Assert.Single(cell.RobotNetworks);
            Assert.Single(Assert.Single(cell.RobotNetworks).RoboTeams);
        }

        private static IActiveDevice Device(IDeviceController controller)
        {
            var device = new Mock<IActiveDevice>();
            device.SetupGet(d => d.Controller).Returns(controller);
            return device.Object;
        }

        /// <summary>A scene object whose properties are kept as the host keeps them: created on first set, found by name.</summary>
        private static Mock<T> PropertyContainer<T>() where T : class, IPropertyContainer
        {
            var properties = new Dictionary<string, IProperty>();
            var container = new Mock<T>();
            // PropertyNames returns a fresh copy of the keys on each read.
            container.SetupGet(c => c.PropertyNames).Returns(() => properties.Keys.ToList());
            // An unknown name gives null, which is how the sync can tell that a property was never
            // created.
            container.Setup(c => c.GetProperty(It.IsAny<string>())).Returns((string name) => properties.TryGetValue(name, out var p) ? p : null);
            // CreateProperty replaces any earlier property of that name. The type and constraint
            // are accepted but not kept.
            container.Setup(c => c.CreateProperty(It.IsAny<Type>(), It.IsAny<PropertyConstraintType>(), It.IsAny<string>()))
                .Returns((Type type, PropertyConstraintType constraint, string name) =>
                {
                    var property = new Mock<IProperty>();
                    // SetupAllProperties lets Value hold what the sync assigns, so it can be read
                    // back later.
                    property.SetupAllProperties();
                    property.SetupGet(p => p.Name).Returns(name);
                    properties[name] = property.Object;
                    return property.Object;
                });
            return container;
        }
    }
}
