/*
 * Imports a directory from disk, with its subdirectories and files, under one of three parents: an
 * option package directory, an archive folder, or the external-files repository of an option
 * description. Each Execute overload sets one parent and clears the other two, then calls the
 * inherited Execute, whose work happens in DoExecute. DoExecute validates the inputs and starts
 * progress sized to the recursive file-and-folder count. It then dispatches to the importer for
 * the parent that is set, and ends progress in a finally block. A case-insensitive clash with an
 * existing child folder raises ShouldFolderBeOverwritten, and a handler that sets Cancel stops
 * that import. Archive imports walk the disk tree recursively, creating or reusing folders and
 * adding each file through AddFileToCatalogCommand.
 */
namespace BelneVel.Common.OptionPackage.Commands
{
    using Syritia.Archive;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.AccessRights;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces.ExternalFile;
    using BelneVel.Common.OptionPackage.Commands.Contracts;
    using BelneVel.Common.OptionPackage.Contracts;
    using BelneVel.Common.OptionPackage.Properties;
    using BelneVel.CoreUtil.Logging;
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public class AddExistingDirectoryCommand : CommandBase, IAddExistingDirectoryCommand
    {
        /// <summary>
        /// After any public Execute overload, exactly one of these three parent fields is non-null,
        /// and DoExecute chooses its target by which one it is.
        /// </summary>
        private IOptionPackageDirectory parentOptionPackageDirectory;
        private IArchiveFolder parentArchiveFolder;
        private IOptionDescription parentOptionDescription;
        /// <summary>
        /// Running count of reported folders and files. ShowProgress passes the current value to
        /// Progress and then increments it.
        /// </summary>
        private int progressStep;
        /// <summary>
        /// Assigned only by the option-package-directory overload, which is also the only path that
        /// reads it.
        /// </summary>
        private IMessageLogger messageLogger;

        public AddExistingDirectoryCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Raised once per name clash, with the parent's name and the clashing child's name.
        /// Setting Cancel on the event args keeps the existing folder and ends the import.
        /// </summary>
        public event EventHandler<AddExistingDirectoryEventArgs> ShouldFolderBeOverwritten;

        public IOptionPackageStore OptionPackageStore { get; private set; }

        public IAccessRightsManager AccessRightsManager { get; set; }

        public string AddedDirectoryPath { get; set; }

        public IProgress Progress { get; set; }

        public override string CommandName
        {
            get { return "AddExistingDirectoryCommand"; }
        }

        /// <summary>
        /// Becomes true only on the option-package-directory path when a handler cancels. The
        /// archive paths return on cancel without setting it.
        /// </summary>
        public bool OverrideExistingDirectoryAborted { get; private set; }

        /// <summary>
        /// Calls StoreChanged after the import. The archive-folder overload below does not.
        /// </summary>
        public void Execute(IOptionPackageDirectory parentOptionPackageDirectory, IOptionPackageStore optionPackageStore,
            IAccessRightsManager accessRightsManager, IProgress progress, string addedDirectoryPath, IMessageLogger messageLogger)
        {
            this.OptionPackageStore = optionPackageStore;
            this.AccessRightsManager = accessRightsManager;
            this.AddedDirectoryPath = addedDirectoryPath;
            this.Progress = progress;
            this.parentArchiveFolder = null;
            this.parentOptionDescription = null;
            this.parentOptionPackageDirectory = parentOptionPackageDirectory;
            this.messageLogger = messageLogger;
            this.OverrideExistingDirectoryAborted = false;

            this.Execute();
            this.OptionPackageStore.StoreChanged();
        }

        /// <summary>
        /// Does not assign messageLogger and does not call StoreChanged afterwards.
        /// </summary>
        public void Execute(IArchiveFolder parentArchiveFolder, IOptionPackageStore optionPackageStore,
            IAccessRightsManager accessRightsManager, IProgress progress, string addedDirectoryPath)
        {
            this.OptionPackageStore = optionPackageStore;
            this.AccessRightsManager = accessRightsManager;
            this.AddedDirectoryPath = addedDirectoryPath;
            this.Progress = progress;
            this.parentOptionDescription = null;
            this.parentOptionPackageDirectory = null;
            this.parentArchiveFolder = parentArchiveFolder;
            this.OverrideExistingDirectoryAborted = false;

            this.Execute();
        }

        public void Execute(IOptionDescription parentOptionDescription, IOptionPackageStore optionPackageStore,
            IAccessRightsManager accessRightsManager, IProgress progress, string addedDirectoryPath)
        {
            this.OptionPackageStore = optionPackageStore;
            this.AccessRightsManager = accessRightsManager;
            this.AddedDirectoryPath = addedDirectoryPath;
            this.Progress = progress;
            this.parentArchiveFolder = null;
            this.parentOptionPackageDirectory = null;
            this.parentOptionDescription = parentOptionDescription;
            this.OverrideExistingDirectoryAborted = false;

            this.Execute();
            optionPackageStore.StoreChanged();
        }

        public bool CanExecute()
        {
            return true;
        }

        protected override void DoExecute()
        {
            // These checks throw before Progress.Begin, so Progress.End is not called for these
            // failures.
            if (parentOptionPackageDirectory == null && parentArchiveFolder == null && parentOptionDescription == null)
            {
                throw new InvalidOperationException("Parent directory not set");
            }

            if (string.IsNullOrEmpty(this.AddedDirectoryPath))
            {
                throw new InvalidOperationException("Added directory path should not be null or empty");
            }

            var selectedDirectory = new DirectoryInfo(this.AddedDirectoryPath);

            if (!selectedDirectory.Exists)
            {
                throw new InvalidOperationException("Added directory path should exists");
            }

            string directoryName = selectedDirectory.Name;

            try
            {
                // The total comes from GetFilesAndFolderCount. For a directory holding two files
                // and one subfolder that contains one file, the total is 3 files + 1 folder = 4.
                this.Progress.Begin(
                    string.Format(Resources.AddExistingDirectoryProgress, directoryName),
                    GetFilesAndFolderCount(this.AddedDirectoryPath));

                // The three checks are independent, but only one parent is set, so only one branch
                // runs.
                if (this.parentOptionPackageDirectory != null)
                {
                    AddExistingExternalFileDirectory(
                        this.parentOptionPackageDirectory,
                        directoryName,
                        AddedDirectoryPath);
                }

                if (this.parentArchiveFolder != null)
                {
                    AddExistingArchiveFolder(
                        this.parentArchiveFolder,
                        directoryName,
                        AddedDirectoryPath);
                }

                if (this.parentOptionDescription != null)
                {
                    // The repository is resolved from the object store and the option description,
                    // then imported like any other archive folder.
                    var externalFilesRepository = ExternalFilesUtilities.GetExternalFilesRepository(this.ObjectStore, this.parentOptionDescription);
                    AddExistingArchiveFolder(
                        externalFilesRepository,
                        directoryName,
                        AddedDirectoryPath);
                }
            }
            finally
            {
                // Runs even when an import throws, so progress is always closed once it has begun.
                this.Progress.End();
            }
        }

        private void AddExistingExternalFileDirectory(
            IOptionPackageDirectory optionPackageDirectory,
            string nameOfNewDirectory,
            string selectedPath)
        {
            this.OverrideExistingDirectoryAborted = false;

            // The first child whose name matches, ignoring case, decides the outcome. If the
            // handler allows it, the loop breaks and the import goes ahead; if it cancels, the
            // flag is set and the method returns.
            foreach (var optionPackageExistingDirectory in optionPackageDirectory.Directories)
            {
                if (nameOfNewDirectory.Equals(optionPackageExistingDirectory.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (FireShouldFolderBeOverwritten(optionPackageDirectory.Name, optionPackageExistingDirectory.Name))
                    {
                        break;
                    }

                    this.OverrideExistingDirectoryAborted = true;
                    return;
                }
            }

            int countOfInvalidExternalFiles = 0;
            var errors = new System.Collections.ObjectModel.Collection<ErrorMessage>();
            IOptionPackageDirectory createdDirectory;

            optionPackageDirectory.TryAddExistingDirectory(selectedPath, Progress, ref countOfInvalidExternalFiles, errors, out createdDirectory);
            // Only errors whose MessageResource equals the logger's MessageResource, ignoring
            // case, are turned into warnings. The logger must therefore be non-null on this path.
            foreach (var error in errors.Where(err => string.Equals(err.MessageResource, messageLogger.MessageResource, StringComparison.OrdinalIgnoreCase)))
            {
                messageLogger.AddWarning(error.ResourceKey, error.Parameters);
            }
        }

        private void AddExistingArchiveFolder(
            IArchiveFolder archiveFolder,
            string nameOfNewDirectory,
            string selectedPath)
        {
            IArchiveFolder newCreatedArchiveFolder;

            foreach (var existingArchiveFolder in archiveFolder.Folders)
            {
                if (nameOfNewDirectory.Equals(existingArchiveFolder.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (FireShouldFolderBeOverwritten(archiveFolder.Name, existingArchiveFolder.Name))
                    {
                        break;
                    }

                    // A cancelled overwrite leaves the existing folder unchanged and copies
                    // nothing.
                    return;
                }
            }

            // An existing folder is reused, not cleared, so the new content is merged into it. It
            // is located ignoring case and renamed to the disk casing: importing "Config" over
            // "config" leaves it named "Config".
            if (archiveFolder.FolderExists(nameOfNewDirectory))
            {
                newCreatedArchiveFolder =
                    archiveFolder.Folders.First(f => f.Name.Equals(nameOfNewDirectory, StringComparison.InvariantCultureIgnoreCase));

                newCreatedArchiveFolder.Name = nameOfNewDirectory;

                ShowProgress();
            }
            else
            {
                newCreatedArchiveFolder = archiveFolder.CreateFolder(nameOfNewDirectory);

                ShowProgress();
            }

            RecursiveCopyDirectoryInfoIntoCatalog(newCreatedArchiveFolder, new DirectoryInfo(selectedPath));
        }

        private void RecursiveCopyDirectoryInfoIntoCatalog(IArchiveFolder archiveFolder, DirectoryInfo directoryInfo)
        {
            // Subdirectories are processed depth-first before this level's files, and each created
            // or reused folder is reported to progress.
            foreach (var subDirectory in directoryInfo.GetDirectories())
            {
                IArchiveFolder subFolder;

                if (archiveFolder.FolderExists(subDirectory.Name))
                {
                    // Unlike the top-level lookup, this one compares names with string.Equals,
                    // which is ordinal and case-sensitive.
                    subFolder = archiveFolder.Folders.First(f => f.Name.Equals(subDirectory.Name));
                }
                else
                {
                    subFolder = archiveFolder.CreateFolder(subDirectory.Name);
                }

                ShowProgress();

                RecursiveCopyDirectoryInfoIntoCatalog(subFolder, subDirectory);
            }

            // Both commands are created once per directory level and reused for every file in that
            // level.
            var addFileToCatalogCommand = new AddFileToCatalogCommand(OptionPackageStore, this.AccessRightsManager);
            var setFilePropertyToExternalFileCommand = new SetFilePropertyToExternalFileCommand(OptionPackageStore.ObjectStore);

            foreach (var externalFile in directoryInfo.GetFiles())
            {
                // A read-only file gets Read | Invisible; any other file gets Read | Write.
                AccessRights additionalAccessRights = (externalFile.Attributes & FileAttributes.ReadOnly) ==
                                                      FileAttributes.ReadOnly
                    ? AccessRights.Invisible
                    : AccessRights.Write;

                addFileToCatalogCommand.Execute(externalFile, archiveFolder.FullName, AccessRights.Read | additionalAccessRights);
                ExternalFileProperty externalFileProperty = externalFile.Attributes.GetExternalFileProperty();
                // CreatedExternalFile is the file produced by the preceding
                // AddFileToCatalogCommand call, so the two commands must run in this order.
                setFilePropertyToExternalFileCommand.Execute(addFileToCatalogCommand.CreatedExternalFile, externalFileProperty);

                ShowProgress();
            }
        }

        /// <summary>
        /// Returns true when no handler is attached or when no handler set Cancel.
        /// </summary>
        private bool FireShouldFolderBeOverwritten(string directoryName, string elementName)
        {
            var e = new AddExistingDirectoryEventArgs(directoryName, elementName);
            if (this.ShouldFolderBeOverwritten != null)
            {
                this.ShouldFolderBeOverwritten(this, e);
            }

            return !e.Cancel;
        }

        private void ShowProgress()
        {
            Progress.Progress(this.progressStep);
            this.progressStep++;
            // Lets the message loop process pending window messages between steps of a long
            // import.
            Application.DoEvents();
        }

        /// <summary>
        /// Counts every file and every directory below the path, at all depths, not counting the
        /// path itself.
        /// </summary>
        private int GetFilesAndFolderCount(string path)
        {
            var countOfFiles = Directory.GetFiles(path, "*", SearchOption.AllDirectories).Length;
            var countOfDirectories = Directory.GetDirectories(path, "*", SearchOption.AllDirectories).Length;

            return countOfFiles + countOfDirectories;
        }
    }
}
