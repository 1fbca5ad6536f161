/*
 * Presents a controller's external files repository as the root scripting directory. It reuses
 * ScriptingDirectory for browsing and adding, but forbids removing or renaming the root and
 * reports no parent. Import walks a disk directory, copies the files of each subdirectory into the
 * repository, and registers each copied file as an external file domain object through
 * DomainObjectService. The whole import runs inside the archive's BeginUpdate/EndUpdate bracket
 * and an object store transaction, and Changed is raised once afterwards.
 */
using System;
using System.IO;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
    public class ScriptingFileSystem : ScriptingDirectory, IScriptingFileSystem
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<ScriptingFileSystem>();

        /// <summary>
        /// The repository folder is resolved from the controller for the base constructor and
        /// becomes OriginalObject. Root and the inherited ArchiveFolder both read it back.
        /// </summary>
        public ScriptingFileSystem([NotNull] IContainer container, [NotNull] IDeviceController deviceController,
            [NotNull] IDomainObjectService domainObjectService)
            : base(container, ExternalFilesUtilities.GetExternalFilesRepository(deviceController), null)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (domainObjectService == null)
            {
                throw new ArgumentNullException("domainObjectService");
            }

            DeviceController = deviceController;
            DomainObjectService = domainObjectService;
            // A second, parentless wrapper over the same root folder.
            Directory = new ScriptingDirectory(Container, Root, null);
        }

        #region Overrides of ScriptingDirectory

        public override void Remove()
        {
            throw new NotSupportedException("The root directory of the file system can not be removed.");
        }

        public override void Remove(bool recursive)
        {
            throw new NotSupportedException("The root directory of the file system can not be removed.");
        }

        public override void Rename(string name)
        {
            throw new NotSupportedException("The root directory of the file system can not be renamed.");
        }

        public override IScriptingDirectory ParentDirectory
        {
            get { return null; }
        }

        #endregion

        public void Import(string importDirectory)
        {
            Import(new DirectoryInfo(importDirectory), false);
        }

        public void Import(string importDirectory, bool importSystemDirectory)
        {
            Import(new DirectoryInfo(importDirectory), importSystemDirectory);
        }

        /// <summary>
        /// Only the subdirectories of importDirectory are imported; files lying directly in it are
        /// not copied. The archive update is closed in finally even on failure, but trans.EndUpdate
        /// is reached only if every directory imports without an exception, and Changed is raised
        /// only after success.
        /// </summary>
        public void Import(DirectoryInfo importDirectory, bool importSystemDirectory)
        {
            var externalFilesRepository = ExternalFilesUtilities.GetExternalFilesRepository(
                DeviceController.GetService<IObjectStore>(),
                DeviceController);
            // The external files list is fetched once and shared by every file registration in
            // this import.
            var externalFilesList = ExternalFilesUtilities.GetExternalFilesList(null, DeviceController);
            logger.Debug("Importing directory " + importDirectory.FullName + " to controller " +
                         DeviceController.DisplayName);
            try
            {
                externalFilesRepository.Archive.BeginUpdate();
                using (OsTrans trans = new OsTrans(DeviceController))
                {
                    foreach (DirectoryInfo directoryInfo in importDirectory.GetDirectories())
                    {
                        ImportDirectoryInternal(externalFilesRepository, directoryInfo, importSystemDirectory,
                            externalFilesList);
                    }

                    trans.EndUpdate();
                }
            }
            finally
            {
                externalFilesRepository.Archive.EndUpdate();
            }

            Changed?.Invoke(this, new FileSystemChangedEventArgs());
        }

        public IDomainObjectService DomainObjectService { get; }

        protected IDeviceController DeviceController { get; }

        protected IScriptingDirectory Directory { get; }

        protected IArchiveFolder Root
        {
            get { return (IArchiveFolder) OriginalObject; }
        }

        /// <summary>
        /// An existing archive file is reused and filled with the disk content instead of being
        /// created again. Each copied file is then registered in the shared external files list.
        /// </summary>
        private void Import(IArchiveFolder folder, DirectoryInfo path,
            IDomainObjectList<IExternalFile> externalFilesList)
        {
            foreach (FileInfo file in path.GetFiles())
            {
                var fileName = Path.GetFileName(file.FullName);
                var copyFileToArchive = folder.GetFile(fileName);
                if (!copyFileToArchive.Exists)
                {
                    copyFileToArchive.Create();
                }

                ExternalFilesUtilities.CopyFiles(File.OpenRead(file.FullName), copyFileToArchive);
                DomainObjectService.CreateExternalFile(copyFileToArchive, DeviceController, externalFilesList);
                logger.Debug("Added file: " + file.FullName);
            }
        }

        private void ImportDirectoryInternal(IArchiveFolder parentFolder, DirectoryInfo path,
            bool importSystemDirectory, IDomainObjectList<IExternalFile> externalFiles)
        {
            // The archive folder is looked up under the parent by the disk directory's own name.
            var directoryName = Path.GetFileName(path.FullName);
            var folder = parentFolder.GetFolder(directoryName);
            Import(folder, path, externalFiles);
            foreach (DirectoryInfo directoryInfo in path.GetDirectories())
            {
                // Skips a System directory that sits directly inside any directory named Config,
                // ignoring case, unless importSystemDirectory is set. For example,
                // src/Config/System and src/A/Config/System are skipped, while src/Config/A/System
                // is imported.
                if (!importSystemDirectory && path.Name.Equals("Config", StringComparison.InvariantCultureIgnoreCase) &&
                    directoryInfo.Name.Equals("System", StringComparison.InvariantCultureIgnoreCase))
                    continue;
                ImportDirectoryInternal(folder, directoryInfo, importSystemDirectory, externalFiles);
            }
        }
    }
}
