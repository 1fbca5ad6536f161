namespace BelneVel.EditorsAdapter.Common.KrlIo
{
    using Syritia.Archive;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Syritia.UIFramework;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.Atoms;
    using BelneVel.Krl2.Io;
    using BelneVel.Krl2.Io.Base;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.CoreUtil.Misc;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using AtomsServices;
    using AtomsServicesInterfaces;

    /// <summary>
    /// Implementation of <see cref="IKrlFileSystem"/> for devices using device controllers.
    /// </summary>
    public class DeviceControllerKrlFileSystem : KrlFileSystemBase, IAdditionalFileSystemIdHandler, ISynchronizableKrlFileSystem
    {
        private readonly ArchiveKrlDirectory root;
        private readonly DelayInvoker delayedRefreshTreeInvoker;
        private IArchiveNotifications archiveNotifications;
        private bool suppressEventHandling;
        private IDomainObjectList<IDeviceController> deviceControllers;
        private string savingDataSource;
        private readonly IPropertiesNode lastSyncInformationNode;
        private static string objectStoreArchiveFileUriPrefix = "###ARCHIVEFILE###";

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceControllerKrlFileSystem" /> class.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <exception cref="InvalidOperationException">Thrown service cannot be accessed or does not support notifications.</exception>
        public DeviceControllerKrlFileSystem(IDeviceController deviceController)
            : base(DeviceControllerKrlFileSystem.GetId(deviceController))
        {
            this.DeviceController = deviceController;
            this.AtomsServices = deviceController.GetService<IAtomsServices>();
            if (this.AtomsServices == null)
            {
                throw new InvalidOperationException("Could not access service IAtomsServices from device controller.");
            }

            this.TransactionService = deviceController.GetService<ITransactionService>();
            if (this.AtomsServices == null)
            {
                throw new InvalidOperationException("Could not access service ITransactionService from device controller.");
            }

            this.ObjectStore = deviceController.GetService<IObjectStore>();
            if (this.ObjectStore == null)
            {
                throw new InvalidOperationException("Could not access service IObjectStore from device controller.");
            }

            var uiFramework = deviceController.GetService<IUIFramework2>();
            if (uiFramework != null)
            {
                var suspendTreeRefreshContext = uiFramework.GetContext("BelneVel.SuspendTreeRefresh");
                // Calls within 300 ms are merged into one tree refresh, so a burst of creates,
                // deletes and moves redraws the tree once. Without the UI framework service this
                // stays null and every refresh request is skipped.
                this.delayedRefreshTreeInvoker = new DelayInvoker(
                    () =>
                    {
                        // Setting the suspend context to true and straight back to false is what
                        // makes the UI re-read the tree; the value itself is not meant to stay
                        // true.
                        suspendTreeRefreshContext.Value = true;
                        suspendTreeRefreshContext.Value = false;
                    }, 
                    TimeSpan.FromMilliseconds(300));
            }

            this.RootArchiveFolder = deviceController.GetExternalFilesRepository();
            this.Archive = this.RootArchiveFolder.Archive;
            this.archiveNotifications = this.Archive as IArchiveNotifications;
            if (this.archiveNotifications == null)
            {
                throw new InvalidOperationException($"The underlying archive '{this.Archive.GetType().FullName}' does not support notifications.");
            }

            this.ObjectStore.Solution.SolutionSaving += this.OnSolutionSaving;
            this.ObjectStore.Solution.SolutionSaved += this.OnSolutionSaved;
            this.archiveNotifications.ArchiveObjectCreated += this.OnArchiveObjectCreated;
            this.archiveNotifications.ArchiveObjectRemoved += this.OnArchiveObjectRemoved;
            this.archiveNotifications.ArchiveObjectRenamed += this.OnArchiveObjectRenamed;
            this.archiveNotifications.ArchiveFileChanged += this.OnArchiveFileChanged;

            this.root = new ArchiveKrlDirectory(this);

            // The sync information node is created inside a project transaction, once per
            // instance, under the controller's properties root.
            using (var trans = new OsTrans(deviceController, "CreateLastSyncInformation"))
            {
                this.lastSyncInformationNode = deviceController.PropertiesRoot.CreateNode("LastSyncInformation");
                trans.EndUpdate();
            }
        }

        /// <summary>
        /// Determines whether the instance can handle the specified krl name path.
        /// </summary>
        /// <param name="hintPath">The krl name path.</param>
        /// <returns><c>true</c> if the instance can handle the specified path; <c>false</c> otherwise.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="hintPath"/> is <c>null</c>.</exception>
        public bool CanHandle(string hintPath)
        {
            // Search for suited device controller.
            return Equals(this.DeviceController, this.GetDeviceController(hintPath));
        }

        /// <summary>
        /// Gets the object store service.
        /// </summary>
        /// <value>
        /// The object store service.
        /// </value>
        public IObjectStore ObjectStore { get; }

        /// <summary>
        /// Gets the transaction service.
        /// </summary>
        /// <value>
        /// The transaction service.
        /// </value>
        public ITransactionService TransactionService { get; }

        /// <summary>
        /// Gets the underlying archive.
        /// </summary>
        /// <value>
        /// The underlying archive.
        /// </value>
        public IArchive Archive { get; private set; }

        /// <summary>
        /// Gets the root archive folder of the device controller.
        /// </summary>
        /// <value>
        /// The root archive folder.
        /// </value>
        public IArchiveFolder RootArchiveFolder { get; private set; }
        
        /// <summary>
        /// Gets the device controller.
        /// </summary>
        /// <value>
        /// The device controller.
        /// </value>
        public IDeviceController DeviceController { get; }

        /// <summary>
        /// Gets the <see cref="IAtomsServices"/> instance.
        /// </summary>
        public IAtomsServices AtomsServices { get; }

        /// <summary>
        /// Gets the root directory.
        /// </summary>
        /// <value>
        /// The root directory.
        /// </value>
        public override IKrlDirectory Root
        {
            get { return this.root; }
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        /// <param name="disposing"><c>true</c> if the method was called by user code; <c>false</c> otherwise.</param>
        protected override void DisposeInternal(bool disposing)
        {
            // Every handler attached in the constructor, or again by Refresh, is detached here.
            // Otherwise the archive and solution would keep this instance alive and keep calling
            // it.
            this.delayedRefreshTreeInvoker?.Dispose();
            
            this.ObjectStore.Solution.SolutionSaving -= this.OnSolutionSaving;
            this.ObjectStore.Solution.SolutionSaved -= this.OnSolutionSaved;
            this.archiveNotifications.ArchiveObjectCreated -= this.OnArchiveObjectCreated;
            this.archiveNotifications.ArchiveObjectRemoved -= this.OnArchiveObjectRemoved;
            this.archiveNotifications.ArchiveObjectRenamed -= this.OnArchiveObjectRenamed;
            this.archiveNotifications.ArchiveFileChanged -= this.OnArchiveFileChanged;
        }

        /// <summary>
        /// Deletes the specified directory
        /// </summary>
        /// <param name="directory">The directory.</param>
        protected override void DeleteDirectoryInternal(KrlDirectoryBase directory)
        {
            // Root folder cannot be deleted.
            if (directory.Parent == null)
            {
                // The root directory is left in place; deleting it does nothing.
                return;
            }

            try
            {
                // Only the archive folder is removed here. The tree and its events follow from the
                // archive's removed notification, since event suppression is off.
                RemoveArchiveObject(((ArchiveKrlDirectory)directory).ArchiveFolder);
            }
            finally
            {
                this.ForceTreeRefresh();
            }
        }

        /// <summary>
        /// Creates the subdirectory.
        /// </summary>
        /// <param name="parent">The parent directory.</param>
        /// <param name="name">The name of the subdirectory.</param>
        /// <returns>The created subdirectory.</returns>
        protected override KrlDirectoryBase CreateSubdirectoryInternal(KrlDirectoryBase parent, string name)
        {
            try
            {
                // The root directory has no archive folder until a "KRC" folder exists under the
                // external files root. Creating the first subdirectory of the root creates that
                // folder first.
                if (parent.Parent == null && ((ArchiveKrlDirectory)parent).ArchiveFolder == null)
                {
                    CreateArchiveFolder(this.RootArchiveFolder, "KRC");
                }

                CreateArchiveFolder(((ArchiveKrlDirectory)parent).ArchiveFolder, name);
                // The new directory is taken from the tree rather than built here, so the
                // archive's created event must already have added it by this point.
                return (KrlDirectoryBase)parent.GetDirectory(name);
            }
            finally
            {
                this.ForceTreeRefresh();
            }
        }

        /// <summary>
        /// Creates the file.
        /// </summary>
        /// <param name="parent">The parent directory.</param>
        /// <param name="name">The name of the file.</param>
        /// <returns>The created file.</returns>
        protected override KrlFileBase CreateFileInternal(KrlDirectoryBase parent, string name)
        {
            try
            {
                CreateArchiveFile(((ArchiveKrlDirectory)parent).ArchiveFolder, name);
                // The file object comes from the tree, which the archive's created event has just
                // filled in. Only then is its project record created in a transaction.
                var myFile = (ArchiveKrlFile)parent.GetFile(name);

                var manifest = ExternalFilesUtilities.CreateManifest(parent.FullPath, myFile.Name, ExternalFileAdditionType.Manual);
                using (var transaction = this.TransactionService.GetTransaction())
                {
                    CreateExternalFile(myFile.ArchiveFile, manifest);
                    transaction.Commit();
                }

                return myFile;
            }
            finally
            {
                this.ForceTreeRefresh();
            }
        }

        /// <summary>
        /// Deletes the specified file
        /// </summary>
        /// <param name="file">The file.</param>
        protected override void DeleteFileInternal(KrlFileBase file)
        {
            try
            {
                var archiveFile = ((ArchiveKrlFile)file).ArchiveFile;
                // The project record is found through the archive path, so it is fetched before
                // the archive file is removed. A file with no record is only removed from the
                // archive.
                var externalFile = this.GetExternalFile(archiveFile);
                RemoveArchiveObject(archiveFile);
                if (externalFile == null)
                {
                    return;
                }

                using (var transaction = this.TransactionService.GetTransaction())
                {
                    externalFile.Remove();
                    transaction.Commit();
                }
            }
            finally
            {
                this.ForceTreeRefresh();
            }
        }

        /// <summary>
        /// Moves the specified file to the specified destination directory with the specified name.
        /// </summary>
        /// <param name="file">The file to be moved.</param>
        /// <param name="destinationDir">The destination directory.</param>
        /// <param name="newName">The new name.</param>
        protected override void MoveFileInternal(KrlFileBase file, KrlDirectoryBase destinationDir, string newName)
        {
            // When the parent path stays the same, this is an in-place rename. Otherwise the file
            // is copied to the destination and the source is removed.
            if (file.Parent.FullPath == destinationDir.FullPath)
            {
                this.RenameFile((ArchiveKrlFile)file, newName);
            }
            else
            {
                this.MoveFile((ArchiveKrlFile)file, (ArchiveKrlDirectory)destinationDir, newName);
            }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <returns>The id.</returns>
        private static string GetId(IDeviceController deviceController)
        {
            // The id is the archive prefix, the controller name and "\ExternalFiles". For a
            // controller named R1 that is the prefix followed by "R1\ExternalFiles".
            // GetDeviceControllerParent parses this same shape back.
            return DeviceControllerKrlFileSystem.objectStoreArchiveFileUriPrefix + deviceController.Name + @"\ExternalFiles";
        }

        /// <summary>
        /// Crates a subdirectory named name in the given folder.
        /// </summary>
        /// <param name="folder">The parent folder.</param>
        /// <param name="name">The new subdirectory name.</param>
        private static void CreateArchiveFolder(IArchiveFolder folder, string name)
        {
            // Each archive change is wrapped in BeginUpdate and EndUpdate on the object's own
            // archive.
            folder.Archive.BeginUpdate();
            folder.GetFolder(name).Create();
            folder.Archive.EndUpdate();
        }

        /// <summary>
        /// Crates a file named name in the given folder.
        /// </summary>
        /// <param name="folder">The parent folder.</param>
        /// <param name="name">The name of the new file.</param>
        /// <returns>The file.</returns>
        private static IArchiveFile CreateArchiveFile(IArchiveFolder folder, string name)
        {
            folder.Archive.BeginUpdate();
            var result = folder.GetFile(name);
            result.Create();
            folder.Archive.EndUpdate();
            return result;
        }

        /// <summary>
        /// Removes the specified archive object.
        /// </summary>
        /// <param name="archiveObject">The archive object to be removed.</param>
        private static void RemoveArchiveObject(IArchiveObject archiveObject)
        {
            archiveObject.Archive.BeginUpdate();
            archiveObject.Remove();
            archiveObject.Archive.EndUpdate();
        }

        /// <summary>
        /// Copies the file to a different file.
        /// </summary>
        /// <param name="source">The source file.</param>
        /// <param name="destination">The destination file.</param>
        private static void CopyTo(IArchiveFile source, IArchiveFile destination)
        {
            // The destination is opened for writing before any data is copied. Both streams are
            // closed even when the copy fails.
            using (var sourceStream = source.OpenRead())
            using (var destStream = destination.OpenWrite())
            {
                sourceStream.CopyTo(destStream);
            }
        }

        private void OnSolutionSaved(object sender, EventArgs e)
        {
            // The save is compared against the data source captured while saving. A changed source
            // means the archive is now a different one, so the file system has to reattach.
            if (this.savingDataSource != this.Archive.DataSource)
            {
                this.Refresh();
            }
        }

        private void Refresh()
        {
            // Handlers are detached from the old archive before the repository is fetched again,
            // so events from the old archive no longer reach this instance. They are then attached
            // to the new one.
            this.archiveNotifications.ArchiveObjectCreated -= this.OnArchiveObjectCreated;
            this.archiveNotifications.ArchiveObjectRemoved -= this.OnArchiveObjectRemoved;
            this.archiveNotifications.ArchiveObjectRenamed -= this.OnArchiveObjectRenamed;
            this.archiveNotifications.ArchiveFileChanged -= this.OnArchiveFileChanged;

            this.RootArchiveFolder = this.DeviceController.GetExternalFilesRepository();
            this.Archive = this.RootArchiveFolder.Archive;
            // This is a direct cast, unlike the constructor's checked one, so an archive without
            // notifications would throw here.
            this.archiveNotifications = (IArchiveNotifications)this.Archive;

            this.archiveNotifications.ArchiveObjectCreated += this.OnArchiveObjectCreated;
            this.archiveNotifications.ArchiveObjectRemoved += this.OnArchiveObjectRemoved;
            this.archiveNotifications.ArchiveObjectRenamed += this.OnArchiveObjectRenamed;
            this.archiveNotifications.ArchiveFileChanged += this.OnArchiveFileChanged;

            // The tree is reloaded only after the new archive is in place, because the directories
            // read from RootArchiveFolder.
            this.root.Refresh();
        }

        private void OnSolutionSaving(object sender, SolutionCancelEventArgs e)
        {
            this.savingDataSource = this.Archive.DataSource;
        }

        /// <summary>
        /// Invokes a tree refresh quickly.
        /// </summary>
        private void ForceTreeRefresh()
        {
            // This only schedules a refresh. It does nothing when no UI framework was available at
            // construction.
            this.delayedRefreshTreeInvoker?.CallActionDelayed();
        }

        /// <summary>
        /// Handles the ArchiveFileChanged event of the listened archive.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ArchiveFileEventArgs"/> instance containing the event data.</param>
        private void OnArchiveFileChanged(object sender, ArchiveFileEventArgs e)
        {
            // Prevent infinite loops.
            if (this.suppressEventHandling)
            {
                return;
            }

            // Check if we are in the internal known archive.
            var changedFile = this.GetArchiveKrlFileByArchiveFile(e.ArchiveFile);
            if (changedFile == null)
            {
                return;
            }

            this.RaiseFileChanged(changedFile);
        }

        /// <summary>
        /// Called on ArchiveObjectRenamed event of the underlying archive. Renames the internal representation of object and
        /// raises ObjectRenamed event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The eventarg data.</param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <c>null</c></exception>
        private void OnArchiveObjectRenamed(object sender, ArchiveObjectRenamedEventArgs e)
        {
            // Prevent infinite loops.
            if (this.suppressEventHandling)
            {
                return;
            }

            // Check if we are in the internal known archive.
            var parent = this.GetArchiveKrlDirectoryByArchiveFolder(e.ArchiveObject.Parent);
            if (parent == null)
            {
                return;
            }

            {
                var directory = e.ArchiveObject as IArchiveFolder;
                if (directory != null)
                {
                    // An old name that is not in the tree means the object was never mapped, so
                    // nothing is raised.
                    var originalDirectory = (ArchiveKrlDirectory)parent.GetDirectory(e.OldName);
                    if (originalDirectory == null)
                    {
                        return;
                    }

                    this.SimulateDirectoryRename(parent, originalDirectory, directory);
                    return;
                }
            }

            {
                var file = e.ArchiveObject as IArchiveFile;
                if (file != null)
                {
                    var originalFile = (ArchiveKrlFile)parent.GetFile(e.OldName);
                    if (originalFile == null)
                    {
                        return;
                    }

                    // The dictionary is keyed by file name and OnMoved changes that name, so the
                    // entry is removed under the old key before the call and added again under the
                    // new one.
                    parent.FilesDictionary.Remove(originalFile.Name);
                    originalFile.OnMoved(parent, file);
                    parent.FilesDictionary.Add(originalFile.Name, originalFile);
                    // The old full path is rebuilt from the parent path plus the old name, because
                    // the file object already holds the new name.
                    this.RaiseFileMoved(originalFile, originalFile.Parent.FullPath + @"\" + e.OldName);
                }
            }
        }

        /// <summary>
        /// Called on ArchiveObjectCreated event of the underlying archive. Creates the internal representation of object and
        /// raises the created event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args data.</param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <c>null</c></exception>
        private void OnArchiveObjectCreated(object sender, ArchiveObjectEventArgs e)
        {
            // Prevent infinite loops.
            if (this.suppressEventHandling)
            {
                return;
            }

            // When the user creates a new folder named KRC in the external files root folder when
            // import krl files wasn't used before. Create a new root KRC directory.
            if (ArchiveKrlDirectory.IsRootKrcFolder(e.ArchiveObject, this.RootArchiveFolder))
            {
                this.root.OnRootKrcFolderCreated();
                return;
            }

            // Check if we are in the internal known archive.
            var parent = this.GetArchiveKrlDirectoryByArchiveFolder(e.ArchiveObject.Parent);
            if (parent == null)
            {
                return;
            }

            {
                var folder = e.ArchiveObject as IArchiveFolder;
                if (folder != null)
                {
                    var krlDirectory = new ArchiveKrlDirectory(parent, folder);
                    parent.DirectoriesDictionary.Add(krlDirectory.Name, krlDirectory);
                    this.RaiseDirectoryCreated(krlDirectory);
                    return;
                }
            }

            {
                var file = e.ArchiveObject as IArchiveFile;
                if (file != null)
                {
                    var krlFile = new ArchiveKrlFile(parent, file);
                    parent.FilesDictionary.Add(krlFile.Name, krlFile);
                    this.RaiseFileCreated(krlFile);
                }
            }
        }

        /// <summary>
        /// Called on ArchiveObjectRemoved event of the underlying archive. Removes the internal representation of object and
        /// raises ObjectRemoved event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args data.</param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <c>null</c></exception>
        private void OnArchiveObjectRemoved(object sender, ArchiveObjectEventArgs e)
        {
            // Prevent infinite loops.
            if (this.suppressEventHandling)
            {
                return;
            }

            // Check if we are in the internal known archive.
            {
                // Folders are tested first. Anything that is neither a folder nor a file is
                // ignored, as is any object not found in the tree.
                var file = e.ArchiveObject as IArchiveFolder;
                if (file != null)
                {
                    var krlDirectory = this.GetArchiveKrlDirectoryByArchiveFolder(file);
                    if (krlDirectory != null)
                    {
                        this.RemoveDirectory(krlDirectory);
                    }
                }
                else
                {
                    var directory = e.ArchiveObject as IArchiveFile;
                    if (directory != null)
                    {
                        var krlFile = this.GetArchiveKrlFileByArchiveFile(directory);
                        if (krlFile != null)
                        {
                            this.RemoveFile(krlFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the internal <see cref="ArchiveKrlDirectory"/> associated with the <see cref="IArchiveFolder"/>.
        /// </summary>
        /// <param name="archiveFolder">The archive folder.</param>
        /// <returns>The associated <see cref="ArchiveKrlDirectory"/> or <c>null</c> if not found.</returns>
        private ArchiveKrlDirectory GetArchiveKrlDirectoryByArchiveFolder(IArchiveFolder archiveFolder)
        {
            if (archiveFolder == null)
            {
                return null;
            }

            string folderFullName = archiveFolder.FullName;
            // Folders are matched by full archive name. The root is compared separately and only
            // when it has a folder, since it has none before "KRC" exists.
            var result = this.root.GetAllDirectories().OfType<ArchiveKrlDirectory>().FirstOrDefault(a => a.ArchiveFolder.FullName.Equals(folderFullName));
            if (result != null)
            {
                return result;
            }

            if (this.root.ArchiveFolder != null && this.root.ArchiveFolder.FullName.Equals(folderFullName))
            {
                return this.root;
            }

            return null;
        }

        /// <summary>
        /// Gets the internal <see cref="ArchiveKrlFile"/> associated with the <see cref="IArchiveFile"/>.
        /// </summary>
        /// <param name="archiveFile">The archive file.</param>
        /// <returns>The associated <see cref="ArchiveKrlFile"/> or <c>null</c> if not found.</returns>
        private ArchiveKrlFile GetArchiveKrlFileByArchiveFile(IArchiveFile archiveFile)
        {
            var fileName = archiveFile.FullName;
            return this.root.GetAllFiles().OfType<ArchiveKrlFile>().FirstOrDefault(a => a.ArchiveFile.FullName.Equals(fileName));
        }

        /// <summary>
        /// Removes the given internal directory from their folder.
        /// Raises also the ObjectChanged event of the parent folder and ObjectRemoved event .
        /// </summary>
        /// <param name="directory">The directory to be removed.</param>
        private void RemoveDirectory(ArchiveKrlDirectory directory)
        {
            // Children are removed first, working on copies, because the recursive calls change
            // these dictionaries. Every nested file and folder then raises its own delete event
            // before the parent does.
            foreach (var subfolder in directory.DirectoriesDictionary.Values.ToList())
            {
                this.RemoveDirectory((ArchiveKrlDirectory)subfolder);
            }

            foreach (var file in directory.FilesDictionary.Values.ToList())
            {
                this.RemoveFile((ArchiveKrlFile)file);
            }

            // The root is never taken out of the tree. When its folder disappears it is only
            // reset, and the method returns without raising a directory delete event.
            if (directory == this.root)
            {
                this.root.OnRootKrcFolderDeleted();
                return;
            }

            directory.InternalParent.DirectoriesDictionary.Remove(directory.Name);
            this.RaiseDirectoryDeleted(directory);
        }

        /// <summary>
        /// Removes the given internal file from their folder.
        /// Raises also the ObjectChanged event of the parent folder and ObjectRemoved event .
        /// </summary>
        /// <param name="file">The file to be removed.</param>
        private void RemoveFile(ArchiveKrlFile file)
        {
            file.InternalParent.FilesDictionary.Remove(file.Name);
            this.RaiseFileDeleted(file);
        }

        /// <summary>
        /// Outputs the necessary events and internal implementations to maintain certain consistency for the consumer
        /// of the event.
        /// </summary>
        /// <param name="parent">The parent directory.</param>
        /// <param name="oldDirectory">The old directory.</param>
        /// <param name="archiveFolder">The archive folder.</param>
        private void SimulateDirectoryRename(ArchiveKrlDirectory parent, ArchiveKrlDirectory oldDirectory, IArchiveFolder archiveFolder)
        {
            // The renamed folder is built as a new directory and filled before the old one goes
            // away. Files are moved across with move events, subfolders are handled recursively,
            // and only then is the old directory removed. By that point it is empty, so removing
            // it raises just its own delete event.
            var directory = new ArchiveKrlDirectory(parent, archiveFolder, true);
            parent.DirectoriesDictionary.Add(directory.Name, directory);
            this.RaiseDirectoryCreated(directory);

            // A copy is iterated because files are taken out of the old directory's dictionary
            // inside the loop.
            foreach (var file in oldDirectory.FilesDictionary.Values.OfType<ArchiveKrlFile>().ToList())
            {
                string oldName = file.FullPath;
                string oldFileName = file.Name;
                var newlyMappedFile = archiveFolder.GetFile(file.Name);
                file.OnMoved(directory, newlyMappedFile);
                oldDirectory.FilesDictionary.Remove(oldFileName);
                directory.FilesDictionary.Add(file.Name, file);
                this.RaiseFileMoved(file, oldName);
            }

            // Each subfolder is looked up in the renamed archive folder by its unchanged name and
            // mapped the same way, depth first.
            foreach (var subdir in oldDirectory.DirectoriesDictionary.Values.OfType<ArchiveKrlDirectory>().ToList())
            {
                var archiveSubdir = archiveFolder.GetFolder(subdir.Name);
                this.SimulateDirectoryRename(directory, subdir, archiveSubdir);
            }

            this.RemoveDirectory(oldDirectory);
        }

        /// <summary>
        /// Renames the specified file.
        /// </summary>
        /// <param name="file">The file to be renamed.</param>
        /// <param name="newName">The new name.</param>
        private void RenameFile(ArchiveKrlFile file, string newName)
        {
            try
            {
                // Our own archive changes below raise archive events. This flag makes the handlers
                // ignore them, because the tree and the events are already updated here; it is
                // reset in the finally block, even on failure.
                this.suppressEventHandling = true;
                string oldName = file.FullPath;
                string oldFileName = file.Name;
                using (var transaction = this.TransactionService.GetTransaction())
                {
                    var archiveFile = file.ArchiveFile;
                    var externalFile = this.GetExternalFile(file.ArchiveFile);
                    archiveFile.Name = newName;
                    if (externalFile != null)
                    {
                        externalFile.ArchiveFolderPath = archiveFile.FullName;
                        externalFile.DisplayName = newName;
                        var newManifest = (ExternalFileManifest)externalFile.Manifest.Clone();
                        // The new action parameter keeps the file's tree directory and swaps in the
                        // new name. For example, KRC\R1\a.src renamed to b.src gives KRC\R1\b.src. A
                        // null directory name counts as empty.
                        newManifest.ActionParameter = Path.Combine(Path.GetDirectoryName(file.FullPath) ?? string.Empty, newName);
                        externalFile.Manifest = newManifest;
                    }

                    transaction.Commit();
                }

                file.OnMoved(file.InternalParent, file.ArchiveFile);
                file.InternalParent.FilesDictionary.Remove(oldFileName);
                file.InternalParent.FilesDictionary.Add(file.Name, file);
                this.RaiseFileMoved(file, oldName);
            }
            finally
            {
                this.suppressEventHandling = false;
                this.ForceTreeRefresh();
            }
        }

        /// <summary>
        /// Moves bot the archive file and the external file object.
        /// </summary>
        /// <param name="file">The file to be moved.</param>
        /// <param name="destinationDir">The new destination directory.</param>
        /// <param name="newName">The new name.</param>
        private void MoveFile(ArchiveKrlFile file, ArchiveKrlDirectory destinationDir, string newName)
        {
            try
            {
                this.suppressEventHandling = true;
                string oldName = file.FullPath;

                using (var transaction = this.TransactionService.GetTransaction())
                {
                    var archiveFIle = file.ArchiveFile;
                    // The move is a copy to a new archive file in the destination followed by
                    // removal of the source. All of it runs inside one transaction, so the project
                    // record and the archive change together.
                    var newArchiveFile = CreateArchiveFile(destinationDir.ArchiveFolder, newName);
                    CopyTo(archiveFIle, newArchiveFile);

                    // The file is re-keyed and re-parented before the manifest is built, because
                    // the ActionParameter below reads the file's new FullPath.
                    file.InternalParent.FilesDictionary.Remove(file.Name);
                    file.OnMoved(destinationDir, newArchiveFile);
                    destinationDir.FilesDictionary.Add(file.Name, file);

                    // The external file is looked up through the source archive path. This has to
                    // happen before that source file is removed a few lines below.
                    var externalFile = this.GetExternalFile(archiveFIle);
                    if (externalFile != null)
                    {
                        externalFile.ArchiveFolderPath = newArchiveFile.FullName;
                        externalFile.DisplayName = newName;
                        var newManifest = (ExternalFileManifest)externalFile.Manifest.Clone();
                        newManifest.ActionParameter = file.FullPath;
                        externalFile.Manifest = newManifest;
                    }

                    // The source is removed only after its contents are copied and the record
                    // points at the new file.
                    RemoveArchiveObject(archiveFIle);

                    transaction.Commit();
                }

                this.RaiseFileMoved(file, oldName);
            }
            finally
            {
                this.suppressEventHandling = false;
                this.ForceTreeRefresh();
            }
        }

        /// <summary>
        /// Creates the external file.
        /// </summary>
        /// <param name="archiveFile">The corresponding archive file.</param>
        /// <param name="manifest">The external file manifest describing the file.</param>
        private void CreateExternalFile(IArchiveFile archiveFile, ExternalFileManifest manifest)
        {
            var externalFiles = ExternalFilesUtilities.GetExternalFilesList(this.ObjectStore, this.DeviceController);
            var externalFile = this.ObjectStore.CreateDomainObject<IExternalFile>();
            externalFile.Manifest = manifest;
            externalFile.ArchiveFolderPath = archiveFile.FullName;
            externalFile.DisplayName = archiveFile.Name;
            externalFiles.Add(externalFile);
        }


        /// <summary>
        /// Gets the external file from the given archive file.
        /// </summary>
        /// <param name="archiveFile">The archive file.</param>
        /// <returns>The external file associated with the archive file or <c>null</c> if not found.</returns>
        private IExternalFile GetExternalFile(IArchiveFile archiveFile)
        {
            var archiveUri = ExternalFilesUtilities.CreateArchiveFileUri(archiveFile.FullName);
            return ExternalFilesUtilities.GetExternalFile(this.AtomsServices, archiveUri);
        }

        /// <summary>
        /// Gets the device controller based on a hint object that could be a device or a file.
        /// </summary>
        /// <param name="hintPath">The hint path.</param>
        /// <returns>The device controller or <c>null</c> if there is not device controller in the cell that suits the hint.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="hintPath"/> is <c>null</c>.</exception>
        private IDeviceController GetDeviceController(string hintPath)
        {
            if (hintPath == null)
            {
                throw new ArgumentNullException(nameof(hintPath));
            }

            if (SystemModule.IsOperate(hintPath))
            {
                // In operate mode the path is cut at its last "\KRC", ignoring case, and the
                // archive prefix is stripped. What remains is the controller part of the path.
                int pos = hintPath.LastIndexOf(@"\KRC", StringComparison.InvariantCultureIgnoreCase);
                hintPath = hintPath.Remove(pos).Replace(DeviceControllerKrlFileSystem.objectStoreArchiveFileUriPrefix, string.Empty);
            }

            var deviceControllers = this.GetDeviceControllers();

            if (deviceControllers == null)
            {
                return null;
            }

            // Lookup order: the owner parsed from the archive URI first, then an object stored
            // under the full URI string, then an object stored under the raw hint path.
            var archiveFileUri = ExternalFilesUtilities.CreateArchiveFileUri(hintPath);
            var result = this.GetDeviceControllerParent(archiveFileUri);
            if (result == null)
            {
                result = this.ObjectStore.ObjectManager.GetObject(archiveFileUri.OriginalString) as IDeviceController;
                if (result == null)
                {
                    result = this.ObjectStore.ObjectManager.GetObject(hintPath) as IDeviceController;
                }
            }

            return result;
        }

        private IDomainObjectList<IDeviceController> GetDeviceControllers()
        {
            // The cell's controller list is cached once it is non-null. While there is no cell,
            // the lookup is repeated on every call.
            return this.deviceControllers ?? (this.deviceControllers = this.AtomsServices.TheCell?.DeviceControllers);
        }

        /// <summary>
        /// Searches for a device controller that can act as external files 'owner' for the given uri.
        /// </summary>
        /// <param name="archiveFileUri">The archive file uri used as hint to search for device controller.</param>
        /// <returns>The device controller or <c>null</c> if not found.</returns>
        private IDeviceController GetDeviceControllerParent(Uri archiveFileUri)
        {
            // Is not valid, the URI.
            if (!ExternalFilesUtilities.IsArchiveFileUri(archiveFileUri))
            {
                return null;
            }

            // At this point we are sure the uri is valid.
            // Remove the archive prefix and get the end to get the external files.
            var archivePath = archiveFileUri.OriginalString.Remove(0, DeviceControllerKrlFileSystem.objectStoreArchiveFileUriPrefix.Length);
            // The controller name is the text before the separator in front of "ExternalFiles".
            // For example, "R1\ExternalFiles" has "ExternalFiles" at index 3, minus 1 gives 2, so
            // the name is "R1". If "ExternalFiles" is missing, Max clamps -2 to 0 and the name is
            // empty.
            var objectName = archivePath.Substring(0, Math.Max(0, archivePath.IndexOf("ExternalFiles", StringComparison.InvariantCultureIgnoreCase) - 1));

            // search in current device controller list for a suitable device controller.
            var deviceControllers = this.GetDeviceControllers();
            if (deviceControllers == null)
            {
                return null;
            }

            var result = deviceControllers.FirstOrDefault(dc => dc.Name.Equals(objectName, StringComparison.InvariantCultureIgnoreCase));
            return result;
        }

        public string GetLastSyncChecksum(string identifier, string path)
        {
            var node = this.lastSyncInformationNode;
            // A blank identifier uses the top node. An identifier that has never been stored gives
            // a null node, and the result is then an empty string.
            if (!string.IsNullOrWhiteSpace(identifier))
            {
                node = this.lastSyncInformationNode.GetNode(identifier.ToLowerInvariant());
            }

            // Property keys are the path in lower case with directory separators turned into
            // underscores. For example, KRC\R1\a.src becomes krc_r1_a.src, so reads and writes
            // match regardless of case.
            var property = node?.GetProperty(path.ToLowerInvariant().Replace(Path.DirectorySeparatorChar, '_'));
            return property?.Value?.ToString() ?? string.Empty;
        }

        public void SetLastSyncChecksum(string identifier, string path, string checksum)
        {
            using (var trans = new OsTrans(this.DeviceController, "SetLastSyncChecksum"))
            {
                var node = this.lastSyncInformationNode;
                if (!string.IsNullOrWhiteSpace(identifier))
                {
                    // On writes the identifier node is created when missing, and always under the
                    // lower-cased identifier, matching the read side.
                    node = this.lastSyncInformationNode.CreateNode(identifier.ToLowerInvariant());
                }

                // An empty or whitespace checksum deletes the stored entry instead of storing an
                // empty value. A later read then returns an empty string.
                if (string.IsNullOrWhiteSpace(checksum))
                {
                    if (node.TryGetProperty(path.ToLowerInvariant().Replace(Path.DirectorySeparatorChar, '_'), out var property))
                    {
                        property.Remove();
                    }
                }
                else
                {
                    node.CreateProperty(path.ToLowerInvariant().Replace(Path.DirectorySeparatorChar, '_'), checksum);
                }

                trans.EndUpdate();
            }
        }
    }
}
