/*
 * Keeps one watcher per object store and ties its archive subscriptions to the solution's
 * lifecycle. Every open, create or catalog-open event gathers the custom file archives of the
 * working project, the working catalog and all catalogs again, and subscribes only to those not
 * yet watched. Closing the solution drops every archive subscription, and the next open collects
 * them again. Archive notifications are passed on as file events with the watcher as sender, and
 * notifications about folders are turned into file events or dropped.
 */
namespace BelneVel.AtomsServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Syritia.Archive;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using BelneVel.AtomsServices.Interfaces.FileWatchers;

    /// <summary>
    /// Turns the notifications of the archives of the open project and its catalogs into file
    /// events. A renamed folder reports each file below it as moved.
    /// </summary>
    public sealed class ArchiveFileWatcher : IArchiveFileWatcher, IDisposable
    {
        /// <summary>
        /// The table does not keep a store alive, so a watcher lives only as long as its object
        /// store is still referenced elsewhere.
        /// </summary>
        private static readonly ConditionalWeakTable<IObjectStore, ArchiveFileWatcher> Instances = new ConditionalWeakTable<IObjectStore, ArchiveFileWatcher>();

        private readonly IObjectStore objectStore;

        /// <summary>
        /// Because WatchOpenArchives runs on every solution event, this set makes sure each archive
        /// gets its handlers once; without it a second open would raise every file event twice.
        /// </summary>
        private readonly HashSet<IArchiveNotifications> watchedArchives = new HashSet<IArchiveNotifications>();

        public ArchiveFileWatcher(IObjectStore objectStore)
        {
            this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
            var solution = objectStore.Solution;
            solution.SolutionOpened += this.OnSolutionChanged;
            solution.SolutionCreated += this.OnSolutionChanged;
            solution.CatalogOpened += this.OnSolutionChanged;
            solution.SolutionClosed += this.OnSolutionClosed;
            // Archives that are already open when the watcher is built are picked up here, since
            // no solution event will announce them.
            this.WatchOpenArchives();
        }

        public event EventHandler<ArchiveFileWatcherEventArgs> FileChanged;

        public event EventHandler<ArchiveFileWatcherEventArgs> FileCreated;

        public event EventHandler<ArchiveFileWatcherEventArgs> FileDeleted;

        public event EventHandler<ArchiveFileWatcherMovedEventArgs> FileMoved;

        /// <summary>
        /// Gets the watcher shared by all users of the object store.
        /// </summary>
        public static IArchiveFileWatcher GetInstance(IObjectStore objectStore)
        {
            return Instances.GetValue(objectStore, store => new ArchiveFileWatcher(store));
        }

        public void Dispose()
        {
            var solution = this.objectStore.Solution;
            solution.SolutionOpened -= this.OnSolutionChanged;
            solution.SolutionCreated -= this.OnSolutionChanged;
            solution.CatalogOpened -= this.OnSolutionChanged;
            solution.SolutionClosed -= this.OnSolutionClosed;
            this.UnwatchAll();
        }

        private void WatchOpenArchives()
        {
            var solution = this.objectStore.Solution;
            // Entries are null when there is no working project or catalog, or when a root has no
            // custom file archive; the null check below removes them.
            var roots = new List<IArchiveFolder> { (solution.WorkingProject as IDomainRoot)?.CustomFileArchive, solution.WorkingCatalog?.CustomFileArchive };
            roots.AddRange(solution.Catalogs.Values.Select(c => c?.CustomFileArchive));
            // Archives that do not implement IArchiveNotifications cannot report changes and are
            // skipped.
            foreach (var notifications in roots.Select(r => r?.Archive as IArchiveNotifications).Where(n => n != null))
            {
                if (this.watchedArchives.Add(notifications))
                {
                    notifications.ArchiveObjectCreated += this.OnArchiveObjectCreated;
                    notifications.ArchiveObjectRemoved += this.OnArchiveObjectRemoved;
                    notifications.ArchiveObjectRenamed += this.OnArchiveObjectRenamed;
                    notifications.ArchiveFileChanged += this.OnArchiveFileChanged;
                }
            }
        }

        private void UnwatchAll()
        {
            foreach (var notifications in this.watchedArchives)
            {
                notifications.ArchiveObjectCreated -= this.OnArchiveObjectCreated;
                notifications.ArchiveObjectRemoved -= this.OnArchiveObjectRemoved;
                notifications.ArchiveObjectRenamed -= this.OnArchiveObjectRenamed;
                notifications.ArchiveFileChanged -= this.OnArchiveFileChanged;
            }

            this.watchedArchives.Clear();
        }

        private void OnSolutionChanged(object sender, EventArgs e)
        {
            this.WatchOpenArchives();
        }

        private void OnSolutionClosed(object sender, EventArgs e)
        {
            this.UnwatchAll();
        }

        /// <summary>
        /// Created and removed folders raise nothing; only files get through the type check.
        /// </summary>
        private void OnArchiveObjectCreated(object sender, ArchiveObjectEventArgs e)
        {
            if (e.ArchiveObject is IArchiveFile file)
            {
                this.FileCreated?.Invoke(this, new ArchiveFileWatcherEventArgs(file));
            }
        }

        private void OnArchiveObjectRemoved(object sender, ArchiveObjectEventArgs e)
        {
            if (e.ArchiveObject is IArchiveFile file)
            {
                this.FileDeleted?.Invoke(this, new ArchiveFileWatcherEventArgs(file));
            }
        }

        private void OnArchiveObjectRenamed(object sender, ArchiveObjectRenamedEventArgs e)
        {
            var renamed = e.ArchiveObject;
            // A root object has an empty FolderName, so renaming "a.src" there gives "a.src", and
            // renaming it inside "Program\Sub" gives "Program\Sub\a.src".
            var oldFullName = string.IsNullOrEmpty(renamed.FolderName) ? e.OldName : renamed.FolderName + "\\" + e.OldName;
            if (renamed is IArchiveFile file)
            {
                this.FileMoved?.Invoke(this, new ArchiveFileWatcherMovedEventArgs(file, oldFullName));
                // A file raises exactly one move, so the folder branch below is not reached.
                return;
            }

            if (renamed is IArchiveFolder folder)
            {
                foreach (var movedFile in AllFiles(folder))
                {
                    // The file's path below the folder is put behind the folder's old path. For a
                    // folder "R1\Old" renamed to "New", a file "R1\New\x\f.src" keeps "\x\f.src"
                    // after the 6 characters of "R1\New", which gives "R1\Old\x\f.src".
                    var oldPath = oldFullName + movedFile.FullName.Substring(folder.FullName.Length);
                    this.FileMoved?.Invoke(this, new ArchiveFileWatcherMovedEventArgs(movedFile, oldPath));
                }
            }
        }

        private void OnArchiveFileChanged(object sender, ArchiveFileEventArgs e)
        {
            this.FileChanged?.Invoke(this, new ArchiveFileWatcherEventArgs(e.ArchiveFile));
        }

        private static IEnumerable<IArchiveFile> AllFiles(IArchiveFolder folder)
        {
            // Recurses depth first, returning a folder's own files before those of its subfolders,
            // so every file at any depth is visited once.
            return folder.Files.Concat(folder.Folders.SelectMany(AllFiles));
        }
    }
}
