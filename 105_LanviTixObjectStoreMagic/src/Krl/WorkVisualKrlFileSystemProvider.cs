/*
 * Hands out one KRL file system per robot executor, backed by the device controller found on the
 * executor's component. Created file systems are cached in a dictionary keyed by executor until
 * CloseFileSystem removes and disposes them. On first creation, files kept in the executor's older
 * property container file system are moved into the new one. A project must be open before a file
 * system can be created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Syritia.Components;
using LanviTix.ObjectStoreMagic.Contracts;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs.Krl;
using BelneVel.Atoms.Device;
using BelneVel.EditorsAdapter.Common.KrlIo;
using BelneVel.Krl2.Io;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.Krl
{
    [Export(typeof(IKrlFileSystemProvider))]
    public class WorkVisualKrlFileSystemProvider : IKrlFileSystemProvider
    {
        #region Non-public instance fields

        /// <summary>
        /// Keyed by executor; a second request for the same executor returns the same instance
        /// without repeating the migration.
        /// </summary>
        private readonly Dictionary<IKrlRobotExecutor, IKrlFileSystem> cached;

        #endregion

        #region Construction

        [ImportingConstructor]
        public WorkVisualKrlFileSystemProvider([Import] IProjectIntegration projectIntegration,
                                               [Import] ISyritiaComponentFramework componentFramework)
        {
            ProjectIntegration = projectIntegration;
            ComponentFramework = componentFramework;
            cached = new Dictionary<IKrlRobotExecutor, IKrlFileSystem>();
        }

        #endregion

        #region Public members

        public IKrlFileSystem CreateKrlFileSystem(IKrlRobotExecutor krlExecutor)
        {
            if (krlExecutor == null) { throw new ArgumentNullException(nameof(krlExecutor)); }

            // A cache hit is returned even if the project has been closed since.
            if (cached.TryGetValue(krlExecutor, out IKrlFileSystem fileSystem))
            {
                return fileSystem;
            }

            ISimComponent comp = krlExecutor.Node.Component;
            if (!ProjectIntegration.IsProjectOpen)
            {
                throw new InvalidOperationException(
                    $"Could not aquire controller information for component {comp.Name}. " +
                    "WorkVisual project is not initialized.");
            }

            // The controller is looked up on the component under this key; without one no file
            // system can be built.
            IDeviceController devCon = Utils.GetDomainObject<IDeviceController>(comp, "WoVDeviceControllerSystemPath");
            if (devCon == null)
            {
                throw new InvalidOperationException(
                    $"Could not aquire controller information for component {comp.Name}.");
            }

            var wovFileSystem = new DeviceControllerKrlFileSystem(devCon);

            // Migration happens before caching, so an exception here leaves nothing in the cache
            // and the next call tries again.
            RestoreOldFiles(wovFileSystem, krlExecutor);

            cached.Add(krlExecutor, wovFileSystem);

            return wovFileSystem;
        }

        public void CloseFileSystem(IKrlFileSystem krlFileSystem)
        {
            // Removes the first entry holding this exact instance; the break is needed because
            // changing a dictionary while enumerating it throws on the next step.
            foreach (var item in cached)
            {
                if (item.Value == krlFileSystem)
                {
                    cached.Remove(item.Key);
                    break;
                }
            }

            // The file system is disposed even if it was not in the cache.
            krlFileSystem.Dispose();
        }

        public IProjectIntegration ProjectIntegration { get; }

        public ISyritiaComponentFramework ComponentFramework { get; }

        #endregion

        #region Non-public members

        private void RestoreOldFiles(DeviceControllerKrlFileSystem wovFileSystem,
                                     IKrlRobotExecutor krlExecutor)
        {
            var oldFileSystem = new PropertyContainerKrlFileSystem(krlExecutor);

            // With no old files there is nothing to copy and the old store is not deleted.
            if (!oldFileSystem.Root.GetAllFiles().Any())
            {
                return; // Nothing to do
            }

            // First copy the data, and on later failure the data is still available
            oldFileSystem.CopyTo(wovFileSystem, true);

            // Deleting only after CopyTo has returned means a failed copy leaves the old files
            // where they were.
            oldFileSystem.Delete();
        }

        #endregion
    }
}
