/*
 * Checks that the drive and fast measuring connection switches of the drive configuration filter
 * are kept on the controller, not in the filter object. A framework is started over a temporary
 * folder, and a cell with one controller on firmware 8.6.0 is built in its object store. One
 * filter flips both switches off, on and off again, and a second filter created for the same
 * controller must read both as off.
 */
using System;
using System.IO;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;
using Syritia.ObjectStore;
using Xunit;

namespace MadaConfig.Tests
{
    public class DriveConfigurationFilterTests : IDisposable
    {
        /// <summary>
        /// Each instance gets its own folder under the temp path, and Dispose deletes it along with
        /// everything in it.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DriveConfigurationFilter" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Drive and fast measuring connections switched off, on and off again are stored on the controller, so a
        /// filter made afresh for that controller shows them switched off.
        /// </summary>
        [Fact]
        public void ConnectionsSwitchedOffAgainStayOffForANewFilterOfTheController()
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

                var filter = new DriveConfigurationFilter(controller);
                // Ending on off after an on in between means the new filter must see the last
                // value written, not only the first change.
                filter.DriveConnections = false;
                filter.FastMeasuringConnections = false;
                filter.DriveConnections = true;
                filter.FastMeasuringConnections = true;
                filter.DriveConnections = false;
                filter.FastMeasuringConnections = false;

                var reloaded = new DriveConfigurationFilter(controller);
                Assert.False(reloaded.DriveConnections);
                Assert.False(reloaded.FastMeasuringConnections);
            }
        }
    }
}
