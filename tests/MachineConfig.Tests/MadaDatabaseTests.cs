/*
 * Tests the drive database embedded in the configuration assembly. For a machine whose product
 * name has an entry, GetPreferredDriveConnections maps each axis drive to a servo connection and a
 * position resolver connection. A machine without an entry gets an empty result. Each test
 * instance opens a new solution in a temporary folder, and CreateMachine builds machines in that
 * store with one node and one master drive per axis.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Extensions;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Database;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace MachineConfig.Tests
{
    public class MadaDatabaseTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "MadaDatabaseTests" + Guid.NewGuid().ToString("N"));
        private readonly Store store = new Store();

        public MadaDatabaseTests()
        {
            Directory.CreateDirectory(this.folder);
            // The store gets a new solution inside the temporary folder before any test creates
            // domain objects in it.
            this.store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void ShippedDatabaseGivesPreferredServoAndResolverOfRobotAndExternalAxis()
        {
            IMadaDataBase dataBase = LoadEmbeddedDatabase();
            IKinematicMachine robot = this.CreateMachine("Robot", "KR 6", 6);
            IKinematicMachine externalAxis = this.CreateMachine("Linear", "KL 1", 1);

            var robotConnections = dataBase.GetPreferredDriveConnections(robot, ControllerGenerationType.Krc4);
            var externalConnections = dataBase.GetPreferredDriveConnections(externalAxis, ControllerGenerationType.Krc4);

            // One connection per drive of the six-axis robot.
            Assert.Equal(6, robotConnections.Count);
            // The result is keyed by drive. ElementAt(3) is the fourth node, A4.
            var a4 = robotConnections[robot.KinematicNodes.ElementAt(3).MasterDrive];
            Assert.Equal(("KSP-20", 0, 0), (a4.ServoConnection.Component, a4.ServoConnection.Index, a4.ServoConnection.Channel));
            Assert.Equal(("RDC", 3), (a4.PositionResolverConnection.Component, a4.PositionResolverConnection.Channel));
            var e1 = externalConnections.Single().Value;
            // The entry's Drive is the same object as the node's master drive, not a copy.
            Assert.Same(externalAxis.KinematicNodes.Single().MasterDrive, e1.Drive);
            Assert.Equal(("KPP1-40", 0), (e1.ServoConnection.Component, e1.ServoConnection.Channel));
            Assert.Equal(("RDC", 6), (e1.PositionResolverConnection.Component, e1.PositionResolverConnection.Channel));
        }

        [Fact]
        public void MachineWithoutEntryIsLeftToTheDefaultConnectionRules()
        {
            IMadaDataBase dataBase = LoadEmbeddedDatabase();
            IKinematicMachine robot = this.CreateMachine("Robot", "KR 1000", 6);

            // An unknown product name gives an empty result rather than null or an exception.
            Assert.Empty(dataBase.GetPreferredDriveConnections(robot, ControllerGenerationType.Krc4));
        }

        /// <summary>
        /// As MadaServices.EmbeddedMadaDataBase reads it (MadaServices.DataBase itself first asks TheApplication for the
        /// installation folder, which Mono cannot load).
        /// </summary>
        private static IMadaDataBase LoadEmbeddedDatabase()
        {
            // The stream is disposed as soon as the constructor returns, and the database is used
            // afterwards, so the constructor has to read everything it needs from it.
            using (Stream stream = typeof(MadaDatabase).Assembly.GetManifestResourceStream("BelneVel.MadaConfiguration.Database.MadaDatabase.xml"))
            {
                return new MadaDatabase(stream);
            }
        }

        /// <summary>
        /// Each machine gets its own cell, named "Cell" plus the machine name. Its nodes are named
        /// A1 to An, and node n gets the drive "Drive" plus n as its master drive.
        /// </summary>
        private IKinematicMachine CreateMachine(string name, string productName, int axes)
        {
            var cell = (ICell)this.store.DomainObjectManager.AddNew(typeof(ICell), "Cell" + name);
            var machine = this.store.CreateDomainObject<IKinematicMachine>(name);
            cell.PhysicalObjects.Add(machine);
            machine.ProductName = productName;
            for (int axis = 1; axis <= axes; axis++)
            {
                IKinematicNode node = machine.KinematicNodes.AddNew("A" + axis);
                node.MasterDrive = this.store.CreateDomainObject<IDrive>("Drive" + axis);
            }

            return machine;
        }
    }
}
