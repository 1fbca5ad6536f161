/*
 * Opens a solution file as a package container. The constructor gets an object store for the
 * display name, opens the solution in it and takes the local device controller from it. Later
 * calls list the controller's external files as package elements with their positions as indexes.
 * They also copy a single archive file out to a randomly named file, check firmware compatibility
 * against a target device, and stamp an acceptance time into the solution metadata. Most public
 * members throw ObjectDisposedException after disposal. Dispose closes an open solution and drops
 * the store and the controller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.Device;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil;
using Action = BelneVel.DeploymentPackage.Action;

namespace BelneVel.DeploymentPackage.Installer.Implementation
{
    internal class SolutionContainer : FileContainerBase, ISolutionContainer
    {
        /// <summary>
        /// Maps each display name to an object store id and is shared by all instances. A later
        /// container with the same display name reuses that store for as long as the manager still
        /// returns it.
        /// </summary>
        private static readonly Dictionary<string, Guid> ObjectStoreMap = new Dictionary<string, Guid>();

        public SolutionContainer(string path, ProjectInfo projectInfo, IServiceProvider framework, string displayName)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            if (projectInfo == null)
            {
                throw new ArgumentNullException("projectInfo");
            }

            if (framework == null)
            {
                throw new ArgumentNullException("framework");
            }

            ProjectInfo = projectInfo;
            Name = path;
            DisplayName = displayName;

            // Fails early, before any store is created, when the service provider has no object
            // store manager.
            var manager = framework.GetService(typeof(IObjectStoreManager)) as IObjectStoreManager;
            if (manager == null)
            {
                throw new InvalidOperationException("ObjectStoreManager");
            }

            ObjectStore = GetObjectStore(framework, displayName);

            if (ObjectStore == null)
            {
                throw new InvalidOperationException("ObjectStore");
            }

            // The component is built over the store before the solution is opened. Its
            // LocalDeviceController is read only after Open below.
            var atomsServicesComponent = new AtomsServicesComponent(ObjectStore);
            
            // Only for .asz solutions: a .wvs file with the same base name in the same folder is
            // deleted before opening. For example, Cell.asz removes Cell.wvs if it exists.
            if (".asz".Equals(Path.GetExtension(Name), StringComparison.OrdinalIgnoreCase))
            {
                var wvsFile = new FileInfo(Path.ChangeExtension(Name, ".wvs"));
                if (wvsFile.Exists)
                {
                    wvsFile.Delete();
                }
            }
            
            ObjectStore.Solution.Open(Name);
            DeviceController = atomsServicesComponent.LocalDeviceController;

            // Saves at once if opening left the solution with unsaved changes.
            if (ObjectStore.Solution.IsDirty)
            {
                ObjectStore.Solution.Save();
            }
        }

        public IObjectStore ObjectStore { get; private set; }

        public IDeviceController DeviceController { get; private set; }

        public override void CheckCompatibility(FullDeviceInfo deviceInfo)
        {
            CheckCompatibility(deviceInfo, false);
        }

        public override void CheckCompatibility(FullDeviceInfo deviceInfo, bool factorySetup)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("The SolutionContainer is already disposed!");
            }

            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            if (DeviceController == null)
            {
                throw InstallerExceptionCreator.CreateInstallerException(ErrorCode.UndefinedLocalDeviceController, ProjectInfo.ToString());
            }

            if (string.IsNullOrEmpty(DeviceController.FirmwareVersion))
            {
                throw InstallerExceptionCreator.CreateInstallerException(ErrorCode.UndefinedFirmwareVersion, ProjectInfo.ToString(), DeviceController.Identifier);
            }

            // ExtendedParse splits off an appendix. Both calls write the same variable and the
            // value is not used afterwards.
            string appendix;
            var firmwareVersion = Contracts.Version.ExtendedParse(DeviceController.FirmwareVersion, out appendix);
            var targetVersion = Contracts.Version.ExtendedParse(deviceInfo.FirmwareVersion, out appendix);
            // Only major and minor must match, so 8.6.3 against 8.6.10 passes, while 8.6 against
            // 8.7 fails.
            if (firmwareVersion.Major != targetVersion.Major || firmwareVersion.Minor != targetVersion.Minor)
            {
                throw InstallerExceptionCreator.CreateInstallerException(
                    ErrorCode.IncompatibleFirmwareVersion, deviceInfo.FirmwareVersion, DeviceController.FirmwareVersion, ProjectInfo.ToString());
            }

            // The controller generation is checked only after the version numbers agree, against
            // the target version converted to System.Version.
            if (!DeviceController.IsControllerGenerationCompatibleWithTargetVersion(targetVersion.ToSystemVersion()))
            {
                throw InstallerExceptionCreator.CreateInstallerException(
                    ErrorCode.IncompatibleControllerGeneration, deviceInfo.FirmwareVersion, DeviceController.GetControllerGeneration(), ProjectInfo.ToString());
            }
        }

        public override IEnumerable<IOptionDescription> GetOptions()
        {
            return this.DeviceController.Options;
        }

        public override FileInfo GetFile(int index, string rootPath)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("The SolutionContainer is already disposed!");
            }

            // Index -1 stands for the solution file itself, the same index GetFileList gives the
            // solution entry.
            if (index == -1)
            {
                return new FileInfo(Name);
            }

            // The index is a position in ExternalFiles, matching the indexes assigned by
            // GetFileList.
            IArchiveFile archiveFile = DeviceController.ExternalFiles[index].GetArchiveFile(ObjectStore);
            var dirInfo = new DirectoryInfo(rootPath);
            FileInfo fileInfo;
            // Picks random file names inside rootPath until one does not exist yet, so an existing
            // file is not overwritten.
            do
            {
                fileInfo = new FileInfo(Path.Combine(dirInfo.FullName, Path.GetRandomFileName()));
            }
            while (fileInfo.Exists);
            // The returned FileInfo points at this randomly named copy, not at a file named after
            // the archive entry.
            archiveFile.Copy(fileInfo, false, true);
            return fileInfo;
        }

        public override IEnumerable<PackageElementInfo> GetFileList(bool withSolution)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("The SolutionContainer is already disposed!");
            }

            // A missing controller gives an empty list instead of an exception.
            if (DeviceController == null)
            {
                return new List<PackageElementInfo>();
            }

            // The Select overload with an index passes each file's position, which GetFile later
            // takes back as its index.
            var result = DeviceController.ExternalFiles.Select(CreatePackageElementInfo).ToList();

            if (!withSolution)
            {
                return result;
            }

            // The solution itself is appended last, with index -1 and no file attributes.
            var solution = KrcTargetHelper.GetElementManifest(KrcElementType.Solution, Name, Action.Copy);
            result.Add(new PackageElementInfo(solution, Name, DisplayName, -1, ExternalFileAttribute.None));

            return result;
        }

        public override bool IsComplete()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("The SolutionContainer is already disposed!");
            }

            // A new component is created for each call over the same store to evaluate
            // completeness of the controller.
            var atomsServicesComponent = new AtomsServicesComponent(ObjectStore);
            return atomsServicesComponent.IsComplete(DeviceController);
        }

        public override DateTime SetActivationDate()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("The SolutionContainer is already disposed!");
            }

            // The time is taken in UTC and stored in the universal sortable pattern, but it is
            // returned converted to local time.
            var appliedTimeStamp = DateTime.UtcNow;

            // If no solution is open, nothing is written, yet the timestamp is still returned.
            if (ObjectStore != null && ObjectStore.Solution.IsOpen)
            {
                // The metadata is saved first and then the solution, so the new acceptance value
                // is part of the saved solution.
                ISolutionInfo solutionInfo = ((ISolutionInfoService)ObjectStore.Solution).GetMetadata();
                solutionInfo.DateAccepted = appliedTimeStamp.ToString(DateTimeFormatInfo.InvariantInfo.UniversalSortableDateTimePattern);
                solutionInfo.Save();
                ObjectStore.Solution.Save();
            }

            return appliedTimeStamp.ToLocalTime();
        }

        public override bool ValidateContainer(ProjectInfo projectInfo)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("The SolutionContainer is already disposed!");
            }

            // A container counts as valid as soon as a local device controller was found; the
            // given project info plays no part.
            return DeviceController != null;
        }

        protected override void Dispose(bool disposing)
        {
            // Returns at once if the container is already marked disposed.
            if (IsDisposed)
            {
                return;
            }

            // The solution is closed only on explicit disposal. The references below are cleared
            // in both cases.
            if (disposing && ObjectStore != null && ObjectStore.Solution != null && ObjectStore.Solution.IsOpen)
            {
                ObjectStore.Solution.Close();
            }

            DeviceController = null;
            ObjectStore = null;
        }

        private static IObjectStore GetObjectStore(IServiceProvider framework, string displayName)
        {
            var manager = framework.GetService(typeof(IObjectStoreManager)) as IObjectStoreManager;

            if (manager == null)
            {
                throw new InvalidOperationException("ObjectStoreManager");
            }

            IObjectStore objectStore = null;

            // A recorded id is used only if the manager still returns a store for it. Otherwise a
            // new store is created below and its id replaces the old entry.
            if (ObjectStoreMap.ContainsKey(displayName))
            {
                Guid key = ObjectStoreMap[displayName];
                objectStore = manager.GetObjectStore(key);
            }

            if (objectStore == null)
            {
                objectStore = manager.Create();
                ObjectStoreMap[displayName] = manager.GetId(objectStore);
            }

            return objectStore;
        }

        private PackageElementInfo CreatePackageElementInfo(IExternalFile entry, int index)
        {
            // Attributes are combined as flags, so a read-only hidden file carries both ReadOnly
            // and Hidden.
            ExternalFileAttribute attributes = ExternalFileAttribute.None;

            if (entry.IsReadOnly())
            {
                attributes |= ExternalFileAttribute.ReadOnly;
            }

            if (entry.IsHidden())
            {
                attributes |= ExternalFileAttribute.Hidden;
            }

            return new PackageElementInfo(entry.Manifest, Name, DisplayName, index, attributes)
            {
                AlwaysOverrideFileAttributes = true
            };
        }
    }
}
