/*
 * Root of the wrapper tree over a device controller's external-files repository. It maps archive
 * file paths, ignoring case, to the device's external-file records. The map is a dictionary built
 * on demand under a reader-writer lock and dropped whenever the external-files list changes. It
 * also answers icon requests for every wrapper in the tree through one IconLoader.
 */
namespace BelneVel.Diff.ContextMerge.Files.IO
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;

    using Syritia.Archive;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.ExtensionMethods;

    public sealed class ExternalFilesWrapper : ArchiveFolderWrapper
    {
        private readonly IconLoader iconLoader;

        /// <summary>
        /// Guards filesHash so that rebuilds, lookups and list-change resets don't overlap.
        /// </summary>
        private readonly System.Threading.ReaderWriterLockSlim filesHashLock;

        private readonly IDomainObjectList<IExternalFile> externalFilesList;

        /// <summary>
        /// Null means the map is stale or not yet built; the next lookup rebuilds it.
        /// </summary>
        private IDictionary<string, IExternalFile> filesHash;

        public ExternalFilesWrapper(IDeviceController deviceController, ICommonResourceService2 resourceService)
            : this(deviceController, deviceController.GetService<IObjectStore>(), resourceService)
        {
        }

        public ExternalFilesWrapper(IDeviceController deviceController, IObjectStore objectStore, ICommonResourceService2 resourceService)
            : this(deviceController, objectStore, new IconLoader(resourceService))
        {
        }

        internal ExternalFilesWrapper(IDeviceController deviceController, IObjectStore objectStore, IconLoader iconLoader)
            : base(null, null, objectStore.GetExternalFilesRepository(deviceController))
        {
            this.iconLoader = iconLoader;
            DeviceController = deviceController;
            ObjectStore = objectStore;
            this.externalFilesList = deviceController.ExternalFiles;

            this.filesHashLock = new System.Threading.ReaderWriterLockSlim();

            // A weak subscription, so the list's event doesn't keep this wrapper alive.
            WeakEventManager<IDomainObjectList, System.ComponentModel.ListChangedEventArgs>.AddHandler(
                this.externalFilesList, nameof(this.externalFilesList.ListChanged), this.OnExternalFilesChanged);
        }

        /// <summary>
        /// Gets the Device controller object for the external archive in this wrapepr
        /// </summary>
        public IDeviceController DeviceController { get; }

        public IObjectStore ObjectStore { get; }

        /// <inheritdoc />
        public override ExternalFilesWrapper Root => this;

        internal IExternalFile GetExternalFile(IArchiveFile archiveFile)
        {
            try
            {
                // An upgradeable read lock admits one caller at a time into this section and can
                // become a write lock for the rebuild.
                this.filesHashLock.EnterUpgradeableReadLock();
                if (this.filesHash == null)
                {
                    try
                    {
                        this.filesHashLock.EnterWriteLock();
                        this.filesHash = new Dictionary<string, IExternalFile>(StringComparer.OrdinalIgnoreCase);
                        // Records without an archive path are skipped; two paths that are equal
                        // ignoring case make Add throw ArgumentException.
                        foreach (var externalFile in this.externalFilesList.Where(e => e.ArchiveFolderPath != null))
                        {
                            this.filesHash.Add(externalFile.ArchiveFolderPath, externalFile);
                        }
                    }
                    finally
                    {
                        this.filesHashLock.ExitWriteLock();
                    }
                }

                IExternalFile extFile;
                // Looked up by the archive file's full name; no match gives null.
                if (this.filesHash.TryGetValue(archiveFile.FullName, out extFile))
                {
                    return extFile;
                }

                return null;
            }
            finally
            {
                this.filesHashLock.ExitUpgradeableReadLock();
            }
        }

        internal object GetIcon(ArchiveFolderWrapper folder)
        {
            // Only folders directly under this root get a name-specific icon. Deeper folders, and
            // the root itself whose Parent is null, get the plain folder icon.
            if (!(folder.Parent is ExternalFilesWrapper))
            {
                return this.iconLoader.GetIconForDirectory();
            }

            return this.iconLoader.GetIconForRootDirectory(folder.Name);
        }

        internal object GetIcon(ArchiveFileWrapper file)
        {
            return this.iconLoader.GetIconForFile(file.Name);
        }

        private void OnExternalFilesChanged(object sender, ListChangedEventArgs e)
        {
            this.filesHashLock.EnterWriteLock();
            // Any list change drops the whole map instead of patching it.
            this.filesHash = null;
            this.filesHashLock.ExitWriteLock();
        }
    }
}
