namespace BelneVel.Common.OptionPackage.Commands
{
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Atoms.Device;
    using AtomsServices;
    using AtomsServices.AccessRights;
    using AtomsServices.Commands;
    using Contracts;
    using OptionPackage.Contracts;
    using Syritia.Archive;
    using CoreUtil.Logging;
    using System;
    using System.IO;

    /// <summary>
    ///   The copy directories and files to catalog command
    /// </summary>
    public class CopyDirectoriesAndFilesToCatalogCommand : CommandBase
    {
        /// <summary>
        /// Root folder name passed to BuildPathFromRootFolder when building each manifest's action
        /// parameter.
        /// </summary>
        private const string KrcFolder = "KRC";

        private readonly IAccessRightsManager accessRightsManager;

        /// <summary>
        ///   Initializes a new instance of the <see cref="CopyDirectoriesAndFilesToCatalogCommand" /> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="accessRightsManager">The access rights manager.</param>
        public CopyDirectoriesAndFilesToCatalogCommand(
            IObjectStore objectStore,
            IAccessRightsManager accessRightsManager)
            : base(objectStore)
        {
            // A null manager is not rejected here; it fails only when a file is added.
            this.accessRightsManager = accessRightsManager;
        }

        /// <summary>
        ///   Sets the option description
        /// </summary>
        public IOptionDescription OptionDescription { get; set; }

        /// <summary>
        /// Gets or sets the krc setup directory, which contains INTERNAT\KRCSETUP\KRC\ROBOTER\KRC.
        /// </summary>
        /// <value>
        /// The option package directory
        /// </value>
        public IOptionPackageDirectory KrcSetup { get; set; }

        /// <summary>
        ///   Gets the command name
        /// </summary>
        public override string CommandName
        {
            get
            {
                return "CopyDirectoriesAndFilesToCatalog";
            }
        }

        /// <summary>
        ///   The do execute
        /// </summary>
        protected override void DoExecute()
        {
            if (this.OptionDescription == null)
            {
                throw new InvalidOperationException("Option description is not set.");
            }

            // KrcSetup is not checked; a null value throws inside
            // UpdateExternalFilesAndDirectories before the try block.
            if (this.OptionDescription == null)
            {
                throw new InvalidOperationException("Option description is not set.");
            }

            // This subfolder of the setup holds the files to copy; if it is missing, the command
            // does nothing.
            const string ExternalFilePath = @"INTERNAT\KRCSETUP\KRC\ROBOTER\KRC";

            UpdateExternalFilesAndDirectories(
                this.OptionDescription,
                this.KrcSetup,
                this.ObjectStore,
                this.accessRightsManager,
                ExternalFilePath);
        }

        /// <summary>
        /// Updates external files and directories
        /// </summary>
        /// <param name="optionDescription">Option description (Domain model)</param>
        /// <param name="krcSetup">Option package (Setup), containing the KRC structure</param>
        /// <param name="objectStore">Object store, where the new archive files are added to</param>
        /// <param name="accessRightsManager">Access rights manager, for the new external files</param>
        /// <param name="externalFilePath">The external file path</param>
        private static void UpdateExternalFilesAndDirectories(
            IOptionDescription optionDescription, 
            IOptionPackageDirectory krcSetup, 
            IObjectStore objectStore, 
            IAccessRightsManager accessRightsManager, 
            string externalFilePath)
        {
            // Repository in the ObjectStore should be created by default, but if project is still old. should create it if it is missing.
            var externalFilesRepository = ExternalFilesUtilities.GetExternalFilesRepository(objectStore, optionDescription);
            // A null repository or a missing setup folder ends the command silently, before
            // BeginUpdate, so there is no EndUpdate to balance.
            if (externalFilesRepository == null)
            {
                return;
            }

            if (!krcSetup.RelativeFolderPathExists(externalFilePath))
            {
                return;
            }

            try
            {
                // Paired with the EndUpdate in the finally block, so the archive update is closed
                // even when copying fails.
                externalFilesRepository.Archive.BeginUpdate();

                if (!externalFilesRepository.Exists)
                {
                    externalFilesRepository.Create();
                }

                IOptionPackageDirectory optionPackageExternalFilesDirectory =
                    krcSetup.GetFolderByRelativePath(externalFilePath);

                // If an exception is thrown before EndUpdate, the transaction is disposed without
                // being ended.
                using (var transaction = new OsTrans(objectStore, "AddExternalFiles"))
                {
                    CopyDirectoriesAndFiles(
                        optionPackageExternalFilesDirectory,
                        externalFilesRepository,
                        objectStore,
                        optionDescription,
                        accessRightsManager);
                    transaction.EndUpdate();
                }
            }
            catch (Exception e)
            {
                // WARNING is sufficient, since the scenario when files are missing in the setup should not occur (We perform always an export)                                                                         
                MessageLogger.WriteWarning("General", "Failed to update external files");
                // Every exception is logged and then swallowed, so callers are not told that the
                // copy failed.
                DebugLogger.WriteError(e);
            }
            finally
            {
                externalFilesRepository.Archive.EndUpdate();
            }
        }

        private static void CopyDirectoriesAndFiles(
            IOptionPackageDirectory sourceOptionPackageDirectory,
            IArchiveFolder targetArchiveFolder,
            IObjectStore objectStore,
            IOptionDescription optionDescription,
            IAccessRightsManager accessRightsManager)
        {
            // The source folder name is mirrored under the target folder, so the KRC folder itself
            // appears inside the repository.
            IArchiveFolder newParent = targetArchiveFolder.GetFolder(sourceOptionPackageDirectory.Name);
            if (!newParent.Exists)
            {
                newParent.Create();
            }

            // Subfolders are handled before the files of the current folder, recursively, depth
            // first.
            CopyDirectories(sourceOptionPackageDirectory, objectStore, optionDescription, accessRightsManager, newParent);
            CopyFiles(sourceOptionPackageDirectory, objectStore, optionDescription, accessRightsManager, newParent);
        }

        private static void AddExternalFileToOptionDescription(
            IOptionPackageFile optionPackageFile,
            IArchiveFile archiveFile,
            IObjectStore objectStore,
            IOptionDescription optionDescription,
            IAccessRightsManager accessRightsManager)
        {
            IExternalFile externalFile = objectStore.CreateDomainObject<IExternalFile>(archiveFile.Name);

            // Unlike AddFileToCatalogCommand, the manifest sets only ActionParameter, and the path
            // is built from the archive full name under the KRC root.
            externalFile.Manifest = new ExternalFileManifest
            {
                ActionParameter = ExternalFilesUtilities.BuildPathFromRootFolder(
                    KrcFolder, 
                    archiveFile.FullName)
            };

            // Needed to open it up externally in WV
            externalFile.ArchiveFolderPath = archiveFile.FullName;

            // sets display name to WV file name
            externalFile.DisplayName = archiveFile.Name;

            // Read and write are always granted here; this class has no way to override them.
            var accessRights = AtomsServices.AccessRights.AccessRights.Read | AtomsServices.AccessRights.AccessRights.Write;
            accessRightsManager.SetAccessRightsForTool(externalFile, KnownTools.WorkVisual, AtomsServices.AccessRights.AccessRights.None, accessRights);

            optionDescription.ExternalFiles.Add(externalFile);
        }

        private static void CopyFiles(
            IOptionPackageDirectory optionPackageDirectory,
            IObjectStore objectStore,
            IOptionDescription optionDescription,
            IAccessRightsManager accessRightsManager,
            IArchiveFolder newParent)
        {
            foreach (IOptionPackageFile optionPackageFile in optionPackageDirectory.Files)
            {
                FileInfo fileInfo = new FileInfo(optionPackageFile.PathOnDisk);
                // The file is fetched by name but never explicitly created or checked for
                // existence, and no existing external file is removed, so running the command
                // again adds another external file entry.
                IArchiveFile targetArchiveFile = newParent.GetFile(optionPackageFile.Name);

                ExternalFilesUtilities.CopyFiles(fileInfo, targetArchiveFile);
                AddExternalFileToOptionDescription(optionPackageFile, targetArchiveFile, objectStore, optionDescription, accessRightsManager);
            }
        }

        private static void CopyDirectories(
            IOptionPackageDirectory optionPackageDirectory,
            IObjectStore objectStore,
            IOptionDescription optionDescription,
            IAccessRightsManager accessRightsManager,
            IArchiveFolder newParent)
        {
            foreach (IOptionPackageDirectory subOptionPackageDirectory in optionPackageDirectory.Directories)
            {
                CopyDirectoriesAndFiles(subOptionPackageDirectory, newParent, objectStore, optionDescription, accessRightsManager);
            }
        }
    }
}
