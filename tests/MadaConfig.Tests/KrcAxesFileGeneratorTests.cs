/*
 * Builds a controller with firmware 8.3.0 and an external axis Track of two nodes, E1 with DriveE1
 * and E2 with no drive, both set to interpolator "Ipo" with the EMI interface disabled.
 * KrcAxesFileGenerator then generates the axes file for that controller, and the test checks that
 * the returned map of drives to drive numbers holds only DriveE1, numbered 1.
 */
using System;
using System.IO;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.ViewModel;
using Moq;
using Xunit;
using Store = Syritia.Internal.ObjectStore.Model.ObjectStore;

namespace MadaConfig.Tests
{
    public class KrcAxesFileGeneratorTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own Guid-named folder for the solution file, and it is
        /// deleted in Dispose.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "KrcAxesFileGenerator" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The axes file of a controller whose external axis has one axis with a drive and one without, both outside
        /// the KRC interpolator: the axis with the drive takes drive number 1, the one without a drive gets none.
        /// </summary>
        [Fact]
        public void AxisWithoutMasterDriveOutsideTheKrcInterpolatorGetsNoDriveNumber()
        {
            System.Reflection.Assembly.Load("BelneVel.AtomsImpl");
            var store = new Store();
            store.Solution.New(Path.Combine(this.folder, "Cell.wvs"));
            var cell = (ICell)store.DomainObjectManager.AddNew(typeof(ICell), "Cell");
            var controller = store.CreateDomainObject<IDeviceController>("KRC1");
            controller.DisplayName = "KRC1";
            controller.FirmwareVersion = "8.3.0";
            cell.DeviceControllers.Add(controller);
            var axis = store.CreateDomainObject<IKinematicMachine>("Track");
            axis.DisplayName = "Track";
            axis.Version = new Version(8, 6, 0);
            cell.PhysicalObjects.Add(axis);
            var driven = axis.KinematicNodes.AddNew("E1");
            driven.MasterDrive = store.CreateDomainObject<IDrive>("DriveE1");
            // E2 gets no MasterDrive, which is the case under test.
            axis.KinematicNodes.AddNew("E2");
            foreach (var node in axis.KinematicNodes)
            {
                // Both nodes get identical values, so E1 and E2 differ only in having a drive.
                node.PropertiesRoot.CreateProperty("Mada/Interpolator", "Ipo");
                node.PropertiesRoot.CreateProperty("Mada/EmiInterfaceEnabled", false);
            }

            // Only once the axis is in ActiveDevices does the generator, reading the controller,
            // see it.
            controller.ActiveDevices.Add(axis);
            var generator = new KrcAxesFileGenerator(
                Mock.Of<IMadaFileGeneratorFactory>(),
                Mock.Of<IMadaFileModel>(),
                new ParametersFactory(PropertiesAccessorFactory.GetInstance(store), null),
                new WorkVisualEnvironmentContext(controller),
                Mock.Of<IBrakeTestConfigurationAccessor>())
            {
                // The DeviceController property selects whose active devices make up the file.
                DeviceController = controller
            };

            var drives = generator.GenerateMadaFile();

            // Single means E2 adds no entry at all rather than a pair with an empty drive; E1, the
            // first driven axis, is numbered 1.
            var numbered = Assert.Single(drives);
            Assert.Same(driven.MasterDrive, numbered.Key);
            Assert.Equal(1, numbered.Value);
        }
    }
}
