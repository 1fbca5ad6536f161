/*
 * Keeps KRL models for files stored as archive files of device controllers in an object store,
 * choosing a file's owning controller from its path. Archive file watcher events become path-based
 * notifications for the base manager. Create, delete and move turn into NotifyFile calls, while a
 * change triggers Update only when the model's active source is the archive file itself. Each
 * model gets a system modules provider tied to its controller, and the default source for a path
 * reads and writes the archive file directly. Closing the solution drops the cached controller
 * list and all models.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.FileWatchers;
using BelneVel.KernelSystem;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Parsing;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.KernelSystem.Contracts;

#endregion

namespace BelneVel.EditorsAdapter.KrlModelManagers
{
    /// <summary>
    ///     Manage krl models. Create them if necessary on load from file.
    ///     The devicecontroller for a corresponding module is fetched from the <see cref="IObjectStore" />.
    /// </summary>
    public class ObjectStoreKrlModelManager : KrlModelManager<IDeviceController>, IDisposable
    {
        /// <summary>
        /// Marker at the start of archive file URIs. Its length is stripped to get the object name,
        /// and it is removed from operate paths in GetOwner.
        /// </summary>
        private static string objectStoreArchiveFileUriPrefix = "###ARCHIVEFILE###";
        private readonly ArchiveFileWatcher archiveFileWatcher;
        private readonly IAtomsServices atomsServices;
        private readonly ICredentialProvider credentialProvider;
        private readonly IObjectStore objectStore;
        private readonly IOnlineDevices onlineDevices;
        /// <summary>
        /// Filled lazily by GetDeviceControllers and reset to null when the solution closes.
        /// </summary>
        private IDomainObjectList<IDeviceController> deviceControllers;
        private bool disposed;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ObjectStoreKrlModelManager" /> class.
        /// </summary>
        /// <param name="atomsServices">The AtomsServices.</param>
        /// <param name="onlineDevices">The onlineDevices.</param>
        public ObjectStoreKrlModelManager([NotNull] IAtomsServices atomsServices, IOnlineDevices onlineDevices,
            ICredentialProvider credentialProvider)
        {
            // Models of this manager are updated in Copy mode, the same mode ArchiveFileSource
            // reports when it raises Changed.
            UpdateMode = ModelUpdateMode.Copy;

            this.atomsServices = atomsServices ?? throw new ArgumentNullException(nameof(atomsServices));
            this.onlineDevices = onlineDevices;
            this.credentialProvider = credentialProvider;
            objectStore = atomsServices.ObjectStore;
            // Needed so that models and the controller cache do not outlive the solution they were
            // built from.
            objectStore.Solution.SolutionClosed += OnSolutionClosed;


            // The watcher is built on this manager's object store; its events are mapped onto
            // model notifications below.
            archiveFileWatcher = new ArchiveFileWatcher(atomsServices.ObjectStore);
            archiveFileWatcher.FileDeleted += OnArchiveFileDeleted;
            archiveFileWatcher.FileCreated += OnArchiveFileCreated;
            archiveFileWatcher.FileChanged += OnArchiveFileChanged;
            archiveFileWatcher.FileMoved += OnArchiveFileMoved;
        }


        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <inheritdoc />
        protected override IKrlSource CreateDefaultSource(string filePath)
        {
            // The path is first turned into an archive file URI, and null is returned when no such
            // file is found or it does not exist.
            var kfile = ExternalFilesUtilities.GetArchiveFile(
                ExternalFilesUtilities.CreateArchiveFileUri(filePath), objectStore);
            if (kfile == null || !kfile.Exists)
                return null;
            return new ArchiveFileSource(kfile);
        }


        /// <inheritdoc />
        protected override KrlModel CreateKrlModel(IDeviceController owner, string filePath)
        {
            // Fetched system modules are cached in a SystemModules folder under the application
            // data path, and every model this manager builds uses that location.
            var rosmCache =
                new DirectorySystemModulesCache(Path.Combine(Syritia.Components.ApplicationPaths.ApplicationDataPath,
                    "SystemModules"));
            // The factory opens file access at the online device's base address using the
            // credential provider passed to this manager.
            var systemModuleProvider = new ObjectStoreSystemModulesProvider(owner, onlineDevices, rosmCache,
                new DefaultSystemModulesProvider(),
                (di, cp) => new FileHandlingFacade(di.BaseAddress, credentialProvider));

            // The model's root path is the owning controller's absolute path, the same path
            // CreateLazyModel gives the lazy model.
            return KrlModel.ForKrlModelManager(this)
                .WithRootPath(owner.AbsolutePath())
                .WithSystemModulesProvider(systemModuleProvider)
                .Build();
        }


        /// <inheritdoc />
        protected override LazyModel CreateLazyModel(IDeviceController owner, KrlModel krlModel)
        {
            return new LazyModel(krlModel, this) {Name = owner.DefaultName(), Path = owner.AbsolutePath()};
        }


        /// <summary>
        ///     Dispose managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">
        ///     If set to false, the method has been called by the
        ///     runtime from inside the finalizer and we should not reference
        ///     other objects. Only unmanaged resources can be disposed.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the archive file watcher is released, and only on the managed path; disposed is
            // set either way, so later calls do nothing.
            if (!disposed)
            {
                if (disposing)
                    archiveFileWatcher.Dispose();
            }

            disposed = true;
        }


        /// <inheritdoc />
        protected override IEnumerable<string> GetInitialFilePaths(IDeviceController owner)
        {
            // Each external file's archive folder path becomes an archive file URI string, the
            // same form the watcher handlers build from archive files.
            return owner.ExternalFiles.Select(x =>
                    ExternalFilesUtilities.CreateArchiveFileUri(x.ArchiveFolderPath).OriginalString)
                .ToArray();
        }

        protected override IDeviceController GetOwner([NotNull] string hintPath)
        {
            if (hintPath == null) throw new ArgumentNullException(nameof(hintPath));

            // Handle cases where an online module is viewed like in module view attachment
            if (SystemModule.IsOperate(hintPath))
            {
                // For an operate path, everything from the last \KRC on is cut off, ignoring case,
                // and the URI prefix is removed.
                const string kRoot = @"\KRC";
                var index = hintPath.LastIndexOf(kRoot, StringComparison.InvariantCultureIgnoreCase);
                hintPath = hintPath.Remove(index).Replace(objectStoreArchiveFileUriPrefix, string.Empty);
            }

            // Without a loaded cell there are no controllers and no owner can be found.
            var deviceControllers = GetDeviceControllers();
            if (deviceControllers == null)
                return null;

            var hintAsUri = ExternalFilesUtilities.CreateArchiveFileUri(hintPath);
            // The lookup goes first by the controller name taken from the URI, then by object path
            // as a URI string, then by the raw hint path.
            var parent = GetDeviceControllerParent(hintAsUri);
            if (parent == null)
            {
                parent = objectStore.ObjectManager.GetObject(hintAsUri.OriginalString) as IDeviceController;
                parent = parent ?? objectStore.ObjectManager.GetObject(hintPath) as IDeviceController;
            }

            return parent;
        }


        /// <inheritdoc />
        protected override void OnMissingSource(string filePath)
        {
            Logger.Warn($"[ObjectStoreKrlModelManager] no source specified for file {filePath}");
            base.OnMissingSource(filePath);
        }

        private IDeviceController GetDeviceControllerParent(Uri archiveFileUri)
        {
            if (!ExternalFilesUtilities.IsArchiveFileUri(archiveFileUri))
                return null;

            var objectNameAndPath = archiveFileUri.OriginalString.Remove(0, objectStoreArchiveFileUriPrefix.Length);
            // Worked case: after the prefix, "Robot1/ExternalFiles/a.src" has ExternalFiles at
            // index 7, so Substring(0, 6) gives "Robot1" and drops the separator before it.
            // Without ExternalFiles, IndexOf gives -1, Math.Max clamps the length to 0 and the
            // name is empty.
            var objectName = objectNameAndPath.Substring(
                0,
                Math.Max(0,
                    objectNameAndPath.IndexOf("ExternalFiles", StringComparison.InvariantCultureIgnoreCase) - 1));

            var deviceControllers = GetDeviceControllers();
            if (deviceControllers == null)
                return null;

            // Controller names are compared ignoring case, and the first match wins.
            return deviceControllers.FirstOrDefault(dc =>
                dc.Name.Equals(objectName, StringComparison.InvariantCultureIgnoreCase));
        }


        private IDomainObjectList<IDeviceController> GetDeviceControllers()
        {
            // A missing cell yields null, which is not cached, so the next call tries again.
            return deviceControllers ?? (deviceControllers = atomsServices.TheCell?.DeviceControllers);
        }

        private void OnArchiveFileChanged(object sender, ArchiveFileWatcherEventArgs e)
        {
            // Changes go through UpdateFromActiveSource, so only KRL files that have a model and
            // an archive file source are refreshed.
            UpdateFromActiveSource(e.ArchiveFile);
        }

        private void OnArchiveFileCreated(object sender, ArchiveFileWatcherEventArgs e)
        {
            var filePath = ExternalFilesUtilities.CreateArchiveFileUri(e.ArchiveFile.FullName).OriginalString;
            NotifyFileCreated(filePath);
        }

        private void OnArchiveFileDeleted(object sender, ArchiveFileWatcherEventArgs e)
        {
            var filePath = ExternalFilesUtilities.CreateArchiveFileUri(e.ArchiveFile.FullName).OriginalString;
            NotifyFileDeleted(filePath);
        }

        private void OnArchiveFileMoved(object sender, ArchiveFileWatcherMovedEventArgs e)
        {
            // Both ends of a move are converted: the old one from the event's old path, the new
            // one from the file's current full name.
            var oldPath = ExternalFilesUtilities.CreateArchiveFileUri(e.OldPath).OriginalString;
            var newPath = ExternalFilesUtilities
                .CreateArchiveFileUri(e.ArchiveFile.FullName).OriginalString;
            NotifyFileMoved(oldPath, newPath);
        }

        private void OnSolutionClosed(object sender, EventArgs e)
        {
            // The cached controllers belong to the closed solution, so they are dropped along with
            // the models.
            deviceControllers = null;
            ClearModels();
        }

        private void UpdateFromActiveSource(IArchiveFile archiveFile)
        {
            if (!archiveFile.FullName.IsKrlFile())
            {
                // Not a Krl file;
                return;
            }

            var filePath = ExternalFilesUtilities.CreateArchiveFileUri(archiveFile.FullName).OriginalString;
            if (!Contains(filePath))
                return;

            // A file whose active source is of another type is not updated here, so a change on
            // disk does not replace what that source holds.
            if (GetActiveSource(filePath) is ArchiveFileSource)
                Update(filePath);
        }

        #region Nested type: ArchiveFileSource

        /// <summary>
        /// Reads and writes one archive file as KRL source text; writing raises Changed so
        /// listeners learn of the new text.
        /// </summary>
        private class ArchiveFileSource : IKrlSource
        {
            private readonly IArchiveFile file;

            public ArchiveFileSource([NotNull] IArchiveFile file)
            {
                this.file = file ?? throw new ArgumentNullException(nameof(file));
                FilePath = file.FullName;
            }

            #region IKrlSource Members

            public event EventHandler<KrlSourceChangedEventArgs> Changed;

            public string FilePath { get; }

            public string Text
            {
                get => GetText();
                set => SetValue(value);
            }

            public bool IsReadOnly => file == null || !file.Exists;

            public bool Exists
            {
                get
                {
                    // Any error from the file check is reported as the file not existing.
                    try
                    {
                        return file.Exists;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }

            public void UpdateComplete(KrlModel model)
            {
            }

            /// <summary>
            /// Reports the type name, ArchiveFileSource, not the file name.
            /// </summary>
            public string Name => GetType().Name;

            #endregion

            private string GetText()
            {
                using (var source = file.OpenRead())
                {
                    // Encoding detection reads from the stream, so it is rewound to the start
                    // before the reader decodes the whole text.
                    if (source.CanSeek)
                    {
                        var encoding = StreamEncoding.GetEncoding(source);
                        source.Seek(0, SeekOrigin.Begin);
                        using (var reader = new StreamReader(source, encoding))
                            return reader.ReadToEnd();
                    }

                    // A stream that cannot seek cannot be rewound after detection, so it is handed
                    // to StreamEncoding.ReadToEnd instead.
                    return StreamEncoding.ReadToEnd(source);
                }
            }

            private void SetValue(string value)
            {
                using (var sw = new StreamWriter(file.OpenWrite()))
                    sw.Write(value);
                // Changed is raised only after the writer is disposed, so the text has been
                // flushed before listeners react.
                Changed?.Invoke(this, new KrlSourceChangedEventArgs(FilePath, this, ModelUpdateMode.Copy));
            }
        }

        #endregion
    }
}
