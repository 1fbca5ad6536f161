/*
 * Builds an object store with a cell holding one controller and two controller components, stages
 * the same supply link twice on the controller's temporary connections, commits them and checks
 * that one interface connection results. Each test instance owns a temporary folder for the
 * solution file, deleted with its contents on Dispose.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.MadaConfiguration.Connections;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace MadaConfig.Tests
{
    public class TemporaryConnectionsTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form keeps folder names apart between test instances.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TemporaryConnections" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The default connections of a controller asked twice for the same supply link before they are committed:
        /// the link is created on the controller once.
        /// </summary>
        [Fact]
        public void ConnectionStagedTwiceIsCreatedOnCommit()
        {
            System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var controller = store.CreateDomainObject<IDeviceController>("KRC1");
            cell.DeviceControllers.Add(controller);
            var drive = store.CreateDomainObject<IControllerComponent>("KSP");
            var supply = store.CreateDomainObject<IControllerComponent>("KPP");
            controller.ControllerComponents.Add(drive);
            controller.ControllerComponents.Add(supply);
            // Staging happens on this set, and nothing reaches the controller until CommitChanges.
            var connections = TemporaryConnections.GetExistingConnections(controller);

            connections.CreateConnection(drive, 0, supply, 0, "SupplyLink");
            // The same source, sink, ports and id as the call above.
            connections.CreateConnection(drive, 0, supply, 0, "SupplyLink");
            connections.CommitChanges(controller, new MadaConnectionCreator(store));

            // Assert.Single fails on zero or two connections, so the duplicate staging must yield
            // exactly one link.
            var created = Assert.Single(controller.Connections.OfType<IInterfaceConnection>());
            Assert.Same(drive, created.Source);
            Assert.Same(supply, created.Sink);
            Assert.Equal("SupplyLink", created.ConnectionId);
        }
    }
}
