/*
 * Moves files and directories between a connection target and a file repository, with the
 * repository filters deciding which paths count. Initialize copies the filtered tree from one
 * target to another. RefreshAll and RefreshFile copy or delete files so that the repository
 * matches the active connection target, and the repository's modification tree stays in
 * Initializing mode until they finish. CreateUploadSyncJob and CreateDownloadSyncJob assemble
 * SyncJob objects. Synchronize orders a job's items with SortItems and runs each item's actions
 * through Update, which turns exceptions into SyncResult values.
 */
namespace BelneVel.WorkOnline.Synchronization
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using JetBrains.Annotations;
    using BelneVel.AtomsServices;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Krl2.Io;
    using BelneVel.WorkOnline.Connections;
    using BelneVel.WorkOnline.Contracts;

    /// <summary>
    /// Enthält die logik für den Abgleich zwischen 2 Speichermedien.
    /// Die unterstützte Speichermedien sind: Robotercontroller, Verzeichnis im Netzwerk und Repository
    /// </summary>
    public class SyncManager : ISyncManager
    {
        /// <summary>
        /// Backing field for TraceLogger, filled on first read unless something has already set it.
        /// </summary>
        private IOutputWindow logger;

        /// <summary>
        /// One factory instance is handed to every job this manager creates.
        /// </summary>
        private readonly SyncItemFactory syncItemFactory = new SyncItemFactory();

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncManager" /> class.
        /// </summary>
        /// <param name="filters">The synchronization filters.</param>
        public SyncManager(IEnumerable<IRepositoryFilter> filters)
        {
            // A null argument becomes an empty sequence. With no filters the GetValid* helpers
            // return nothing, because they build the union of the filter results starting from an
            // empty list.
            this.Filters = filters ?? Enumerable.Empty<IRepositoryFilter>();
        }

        /// <inheritdoc />
        public IEnumerable<IRepositoryFilter> Filters { get; private set; }

        /// <summary>
        /// Gets or sets the trace logger.
        /// </summary>
        public IOutputWindow TraceLogger
        {
            get
            {
                // The null-coalescing assignment fetches the named output window only once, on the
                // first read after the field is null.
                return this.logger ?? (this.logger = OutputWindow.GetInstance("BelneVel.WorkOnline"));
            }

            internal set
            {
                this.logger = value;
            }
        }

        /// <summary>
        /// This method creates an empty repository of source.
        /// </summary>
        /// <param name="source">The source of the empty repository.</param>
        /// <param name="destination">The destination where to create the repository.</param>
        /// <param name="progress">Optional. A progress bar to report the progress.</param>
        public void Initialize(IConnectionTarget source, IConnectionTarget destination, ISyncProgress progress)
        {
            // Availability is checked before anything is listed or written on either side.
            if (!source.IsAvailable)
            {
                throw new SynchronizationException(
                    "SourceNotAvailable", Properties.Resources.SourceNotAvailable);
            }

            // Both lists are materialized so their counts can size the progress range. Only paths
            // accepted by at least one filter are kept.
            var directories = this.GetValidDirectories(source.GetDirectories(true)).ToList();
            var files = this.GetValidFiles(source.GetFiles()).ToList();

            var progressValue = 0;
            // Directories and files share one progress range. For example, 3 directories and 7
            // files give max 10, so each finished item adds 10 percent. When both lists are empty
            // neither loop runs, so nothing is divided by zero.
            var max = files.Count + directories.Count;
            // All directories are created before any file is written, so every file is copied
            // after the whole directory list has been processed.
            foreach (var directory in directories)
            {
                // Cancellation is checked before each item. Returning leaves everything already
                // created or copied in place and reports no error.
                if (progress != null && progress.Canceled)
                {
                    return;
                }

                // A failure is logged and rethrown, so the first failed directory stops the whole
                // initialization.
                try
                {
                    progressValue++;
                    this.TraceLogger.Debug("[SyncManager] Creating directory: {0}", directory);
                    destination.CreateDirectory(directory);
                }
                catch (Exception e)
                {
                    this.TraceLogger.Error("[SyncManager] Creating {0} failed", directory);
                    this.TraceLogger.Error(e.ToString());
                    throw;
                }

                // progressValue already counts the current item, so the fourth of 10 items reports
                // 40.
                Progress(progress, ((double)progressValue * 100) / max, directory);
            }

            foreach (var file in files)
            {
                if (progress != null && progress.Canceled)
                {
                    return;
                }

                try
                {
                    progressValue++;
                    this.TraceLogger.Debug("[SyncManager] Copying file: {0}", file);
                    // Both streams are disposed after the copy, also when it throws. The rethrow
                    // below then aborts the remaining files.
                    using (var sourceStream = source.OpenRead(file))
                    using (var destinationStream = destination.OpenWrite(file))
                    {
                        StreamCopy.CopyStream(sourceStream, destinationStream);
                    }
                }
                catch (Exception e)
                {
                    this.TraceLogger.Error("[SyncManager] Copying '{0}' failed", file);
                    this.TraceLogger.Error("[SyncManager] {0}", e.ToString());
                    throw;
                }

                Progress(progress, ((double)progressValue * 100) / max, file);
            }
        }

        /// <inheritdoc />
        [NotNull]
        public SyncJob CreateUploadSyncJob(
            IFileRepository fileRepository,
            ICollection<Modification> selectedModifications,
            [NotNull] ICollection<Modification> allModifications)
        {
            if (fileRepository == null)
            {
                throw new ArgumentNullException("fileRepository");
            }

            if (selectedModifications == null)
            {
                throw new ArgumentNullException("selectedModifications");
            }

            if (allModifications == null)
            {
                throw new ArgumentNullException("allModifications");
            }

            // The modification tree is shared with the action factory and the SyncJob.
            var modificationTree = fileRepository.GetServiceSafe<IModificationTree>();
            var repositoryConnectionTarget = new RepositoryConnectionTarget(fileRepository);

            var connManager = fileRepository.GetServiceSafe<IConnectionManager>();
            var targetConnection = connManager.GetActiveConnectionTarget();

            var krlFileSystem = fileRepository.GetService<ISynchronizableKrlFileSystem>();

            // The same factory instance goes into both the preparation and the job, so Synchronize
            // later creates actions with the factory that prepared the items.
            var syncActionFactory = new UploadSyncActionFactory(modificationTree, krlFileSystem);
            var conflictLogic = new UploadConflictLogic(krlFileSystem, targetConnection);
            // For an upload the repository is the source and the active connection target is the
            // destination.
            return new SyncJob(
                new UploadJobPreparation(targetConnection, conflictLogic, this.syncItemFactory, syncActionFactory, selectedModifications, allModifications),
                modificationTree,
                repositoryConnectionTarget,
                targetConnection,
                syncActionFactory,
                this,
                krlFileSystem);
        }

        /// <inheritdoc />
        public SyncJob CreateDownloadSyncJob(IFileRepository fileRepository, ICollection<Modification> modifications)
        {
            if (fileRepository == null)
            {
                throw new ArgumentNullException("fileRepository");
            }

            if (modifications == null)
            {
                throw new ArgumentNullException("modifications");
            }

            var modificationTree = fileRepository.GetServiceSafe<IModificationTree>();
            var targetConnection = fileRepository.GetServiceSafe<IConnectionManager>().GetActiveConnectionTarget();
            var repositoryTarget = new RepositoryConnectionTarget(fileRepository);
            var krlFileSystem = fileRepository.GetService<ISynchronizableKrlFileSystem>();
            var modificationHash = new ModificationHash(modificationTree);
            var syncActionFactory = new DownloadSyncActionFactory(modificationTree, modificationHash, krlFileSystem);
            // Download reverses the direction: the active connection target is the source and the
            // repository the destination. Only the download preparation receives this manager's
            // filters.
            return new SyncJob(
                new DownloadJobPreparation(targetConnection, this.syncItemFactory, syncActionFactory, modifications) { Filters = this.Filters },
                modificationTree,
                targetConnection,
                repositoryTarget,
                syncActionFactory,
                this,
                krlFileSystem);
        }

        /// <summary>
        /// Refreshes the file with the specified repository path.
        /// </summary>
        /// <param name="fileRepository">The file repository.</param>
        /// <param name="file">The file.</param>
        /// <returns>A synchronization object of the specified file.</returns>
        public SyncFile RefreshFile(IFileRepository fileRepository, IFile file)
        {
            var modificationTree = fileRepository.GetService<IModificationTree>();
            // The mode stays Initializing while the file is refreshed and is set back to Running
            // in the finally block, also when the checksum queries below throw.
            modificationTree.Mode = ModificationTreeMode.Initializing;

            var onlineServices = fileRepository.GetServiceSafe<IConnectionManager>();

            var source = onlineServices.GetActiveConnectionTarget();
            var destination = new RepositoryConnectionTarget(fileRepository);

            var result = new SyncFile();
            try
            {
                // The result counts as skipped until a copy or delete actually starts.
                result.WasSkipped = true;
                result.Path = file.RepositoryPath;
                result.ExistsOnSource = source.FileExists(file.RepositoryPath);
                result.ExistsOnDestination = destination.FileExists(file.RepositoryPath);
                // Existence and checksum queries sit outside the inner try. If they fail, the
                // exception reaches the caller instead of being stored in Error.
                result.SourceChecksum = source.GetFileChecksum(file.RepositoryPath);
                result.DestinationChecksum = destination.GetFileChecksum(file.RepositoryPath);

                try
                {
                    // Decision table: present only on the source, or present on both with
                    // different checksums, means copy. Equal checksums mean skip. Present only on
                    // the destination means delete. Present on neither leaves the result skipped.
                    if (result.ExistsOnSource)
                    {
                        // The ordinal string comparison treats two null checksums as equal, so
                        // such a file is skipped.
                        if (!result.ExistsOnDestination
                            || !string.Equals(result.SourceChecksum, result.DestinationChecksum, StringComparison.Ordinal))
                        {
                            result.WasSkipped = false;
                            this.TraceLogger.Info("[SyncManager] Copying file: {0}", result.Path);
                            using (var sourceStream = source.OpenRead(result.Path))
                            using (var destinationStream = destination.OpenWrite(result.Path))
                            {
                                StreamCopy.CopyStream(sourceStream, destinationStream);
                            }
                        }
                        else
                        {
                            this.TraceLogger.Debug("[SyncManager] Skipping file: {0}", result.Path);
                        }
                    }
                    else if (result.ExistsOnDestination)
                    {
                        result.WasSkipped = false;
                        this.TraceLogger.Info("[SyncManager] Deleting file: {0}", result.Path);
                        destination.DeleteFile(result.Path);
                    }
                }
                catch (Exception e)
                {
                    // Copy and delete failures are reported through Error only; the method still
                    // returns the result.
                    result.Error = e.Message;
                }
            }
            finally
            {
                // The mode goes back to Running only after the pause and after WaitWhileBusy
                // returns.
                Thread.Sleep(200);
                fileRepository.WaitWhileBusy();
                modificationTree.Mode = ModificationTreeMode.Running;
            }

            return result;
        }

        /// <inheritdoc />
        /// <exception cref="TargetNotReachableException">The application lost connection with a target like a real robot.</exception>
        public void Synchronize([NotNull] SyncJob job)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            // StartOperating is paired with StopOperating in the finally block, so it is undone
            // even when a lost connection aborts the job.
            job.OperatingContext.StartOperating();
            try
            {
            var syncActionFactory = job.SyncActionFactory;

            // Inactive items and items already carrying an error are dropped before sorting.
            // SortItems is lazy, so it reads dependency state while this loop runs.
            foreach (var item in SortItems(job.SyncItems.Where(item => item.IsActive && !item.HasError)))
            {
                // An item can produce several actions. Each result overwrites
                // SynchronizationResult, so after the loop the item holds the last result
                // produced.
                foreach (var syncAction in syncActionFactory.CreateSyncActions(item))
                {
                    item.SynchronizationResult = this.Update(job.Source, job.Destination, job.OperatingContext, syncAction);

                    if (item.SynchronizationResult.ResultType == SyncResultType.Error)
                    {
                        // A lost connection aborts the whole job; StopOperating is still
                        // called in the finally block.
                        if (item.SynchronizationResult.ErrorCode == "OnlineServiceFaultException")
                        {
                            throw new TargetNotReachableException();
                        }

                        this.TraceLogger.Error("[SyncManager] {0}", item.SynchronizationResult.Error);
                        // The break leaves only this item's remaining actions. The outer loop
                        // continues with the next item.
                        break;
                    }
                }
            }

            }
            finally
            {
                job.OperatingContext.StopOperating();
            }
        }

        /// <summary>
        /// Refreshes all files.
        /// </summary>
        /// <param name="fileRepository">The file repository.</param>
        /// <param name="progress">An optional progress bar.</param>
        /// <returns>Returns a list of all files which are selected for synchronization.</returns>
        public IList<SyncElementBase> RefreshAll(IFileRepository fileRepository, ISyncProgress progress)
        {
            var modificationTree = fileRepository.GetService<IModificationTree>();
            modificationTree.Mode = ModificationTreeMode.Initializing;

            var onlineServices = fileRepository.GetServiceSafe<IConnectionManager>();
            var source = onlineServices.GetActiveConnectionTarget();
            var destination = new RepositoryConnectionTarget(fileRepository);
            // Directory pairing is finished before the try, so the whole list is known and can
            // size the progress.
            var directories = this.GetSyncDirectories(source, destination).ToList();
            var syncObjects = new List<SyncElementBase>();

            try
            {
                var progressValue = 0;
                foreach (var directory in directories)
                {
                    progressValue++;
                    // Progress is reported before each directory is processed. The first of 4
                    // directories reports 25 percent. An empty list skips the loop, so nothing is
                    // divided by zero.
                    Progress(progress, ((double)progressValue * 100) / directories.Count, directory.Path);
                    // Appends the directory and, if it exists on both sides afterwards, its files
                    // to syncObjects.
                    this.SynchronizeDirectory(source, fileRepository, directory, syncObjects);
                }
            }
            finally
            {
                Thread.Sleep(200);
                fileRepository.WaitWhileBusy();
                modificationTree.Mode = ModificationTreeMode.Running;
            }

            return syncObjects;
        }

        /// <summary>
        /// Sorts the <paramref name="syncItems"/> in an order which allows a serialized execution.
        /// </summary>
        /// <param name="syncItems">The sync items.</param>
        /// <returns>Returns a sequence of sorted sync items.</returns>
        internal static IEnumerable<SyncItem> SortItems(IEnumerable<SyncItem> syncItems)
        {
            // Counts how often each item was requeued because some dependency had not yet
            // executed.
            var cyclicCounter = new Dictionary<SyncItem, int>();
            // Items are processed in queue order. Requeued items go behind the ones still waiting.
            var queue = new Queue<SyncItem>(syncItems);
            // Ready .src items are put back once and yielded on their second turn, which moves
            // them behind items that were queued ahead of that second turn. For example, [a.src,
            // b.dat] yields b.dat and then a.src.
            var delayedSrcFiles = new HashSet<SyncItem>();

            while (queue.Count > 0)
            {
                var syncItem = queue.Dequeue();

                // Items with an error are passed through at once, without looking at dependencies.
                if (syncItem.HasError)
                {
                    yield return syncItem;
                    continue;
                }

                if (!syncItem.DependsOn.Any())
                {
                    if (!IsOfFileType(syncItem, @".src") || delayedSrcFiles.Contains(syncItem))
                    {
                        yield return syncItem;
                    }
                    else
                    {
                        delayedSrcFiles.Add(syncItem);
                        queue.Enqueue(syncItem);
                    }

                    continue;
                }

                // Because this is an iterator, each dependency's Executed flag is read when the
                // item is dequeued, after the caller has handled every item yielded earlier.
                if (syncItem.DependsOn.All(i => i.Executed))
                {
                    if (!IsOfFileType(syncItem, @".src") || delayedSrcFiles.Contains(syncItem))
                    {
                        yield return syncItem;
                    }
                    else
                    {
                        delayedSrcFiles.Add(syncItem);
                        queue.Enqueue(syncItem);
                    }

                    continue;
                }

                if (!cyclicCounter.ContainsKey(syncItem))
                {
                    cyclicCounter[syncItem] = 0;
                }

                cyclicCounter[syncItem]++;

                // A cycle is detected only by count: an item whose dependencies stay unexecuted
                // through 1000 requeues makes its 1001st check throw. This also happens when a
                // dependency never runs, not only in a true cycle.
                if (cyclicCounter[syncItem] > 1000)
                {
                    throw new SynchronizationException("Cyclic dependency detected");
                }

                queue.Enqueue(syncItem);
            }
        }

        /// <summary>
        /// Executes the specified <paramref name="syncAction" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="operatingContext">The operating context.</param>
        /// <param name="syncAction">The synchronize action.</param>
        /// <exception cref="TargetNotReachableException">The application lost connection with a target like a real robot.</exception>
        /// <returns>
        /// Returns the result of the synchronization which was performed.
        /// </returns>
        internal SyncResult Update(
            IConnectionTarget source,
            IConnectionTarget destination,
            IOperatingContext operatingContext,
            ISyncAction syncAction)
        {
            try
            {
                // Operate is called with the same argument before every action.
                operatingContext.Operate(-1d);
                syncAction.Execute(source, destination);
                return SyncResult.Success;
            }
            catch (TargetNotReachableException)
            {
                // A lost connection is rethrown unchanged so that Synchronize can abort the job.
                // Every other exception becomes a SyncResult.
                throw;
            }
            catch (SynchronizationException e)
            {
                // The exception's ErrorCode is carried into the result. Synchronize compares that
                // code with "OnlineServiceFaultException".
                return new SyncResult(e.ErrorCode, e.Message);
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
                this.TraceLogger.Error("[SyncManager] {0}", e.ToString());
                // Unexpected exceptions are written to both loggers and reported with the fixed
                // code "UnknownSyncError".
                return new SyncResult("UnknownSyncError", e.Message);
            }
        }

        /// <summary>
        /// Executes the specified <paramref name="syncActions" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="operatingContext">The operating context.</param>
        /// <param name="syncActions">The synchronize actions.</param>
        /// <exception cref="TargetNotReachableException">The application lost connection with a target like a real robot.</exception>
        /// <returns>
        /// Returns the result of each executed <see cref="ISyncAction"/>.
        /// </returns>
        internal IEnumerable<SyncResult> Update(
            IConnectionTarget source,
            IConnectionTarget destination,
            IOperatingContext operatingContext,
            IEnumerable<ISyncAction> syncActions)
        {
            // Lazy: each action runs only when its result is enumerated, and a rethrown
            // TargetNotReachableException ends the enumeration.
            foreach (var syncAction in syncActions)
            {
                yield return this.Update(source, destination, operatingContext, syncAction);
            }
        }

        /// <summary>
        /// Prefers the modification's current path, then TargetPath, and falls back to an empty
        /// string when neither is set.
        /// </summary>
        private static string GetPath<T>(T x)
            where T : SyncItem
        {
            var path = string.Empty;
            if (x.Modification != null)
            {
                path = x.Modification.CurrentPath;
            }
            else if (x.TargetPath != null)
            {
                path = x.TargetPath;
            }

            return path;
        }

        private static bool IsOfFileType<T>(T item, string fileExt)
            where T : SyncItem
        {
            // For the empty fallback path the extension is empty and never matches; null is
            // returned only for a null path.
            var t = Path.GetExtension(GetPath(item));
            if (t == null)
            {
                return false;
            }

            // The extension is lower-cased before the comparison, so "Main.SRC" matches ".src".
            // fileExt must therefore be given in lower case with its dot.
            if (t.ToLowerInvariant() == fileExt)
            {
                return true;
            }

            return false;
        }

        private static void Progress(ISyncProgress progress, double progressPercentage, object userState)
        {
            if (progress != null)
            {
                progress.Progress(progressPercentage, userState);
            }
        }

        /// <summary>
        /// Returns an MD5 checksum. A failure while hashing yields an empty string, but a failure
        /// in OpenRead happens outside the try and reaches the caller.
        /// </summary>
        private string ComputeChecksum(IFileRepository destination, string repositoryPath)
        {
            using (var inputStream = destination.OpenRead(repositoryPath))
            {
                try
                {
                    return new Md5ChecksumProvider().GetChecksum(inputStream);
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same pattern as ComputeChecksum, using FileExtended's simple checksum.
        /// </summary>
        private string ComputeSimpleChecksum(IFileRepository destination, string repositoryPath)
        {
            using (var inputStream = destination.OpenRead(repositoryPath))
            {
                try
                {
                    return FileExtended.GetSimpleChecksum(inputStream);
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Maps lower-cased repository paths to file info for one directory, so lookups against
        /// source files ignore case.
        /// </summary>
        private Dictionary<string, TargetFileInfo> ComputeDestinationFiles(IFileRepository destination, SyncDirectory directory)
        {
            var tree = destination.GetService<IModificationTree>();
            var files = new Dictionary<string, TargetFileInfo>();

            foreach (var destinationFile in destination.GetFiles(directory.Path, false))
            {
                // A file with an entry in the modification tree takes that entry's
                // CurrentChecksum. Only other files are read and hashed with MD5.
                var checksum = tree.HasModification(destinationFile) ? ((FileModification)tree.GetModification(destinationFile)).CurrentChecksum : this.ComputeChecksum(destination, destinationFile.RepositoryPath);
                // The simple checksum is computed for every file, which reads each file once more.
                var simpleChecksum = this.ComputeSimpleChecksum(destination, destinationFile.RepositoryPath);
                var repositoryFile = new TargetFileInfo(destinationFile.RepositoryPath, checksum, simpleChecksum);
                // Dictionary.Add throws for two paths that differ only in case.
                files.Add(destinationFile.RepositoryPath.ToLowerInvariant(), repositoryFile);
            }

            return files;
        }

        /// <summary>
        /// Builds the same lower-cased map for the source side. It first tries to get file infos
        /// for the whole directory at once.
        /// </summary>
        private Dictionary<string, TargetFileInfo> ComputeSourceFiles(IConnectionTarget source, SyncDirectory directory)
        {
            try
            {
                var allInfos = source.GetInfos(new string[] { directory.Path }, false);
                // Only TargetFileInfo entries pass to the filters, so directory entries are
                // dropped here.
                var validFiles = this.GetValidFiles(allInfos).OfType<TargetFileInfo>();
                var sourceFiles = validFiles.ToDictionary(s => s.Path.ToLowerInvariant());
                return sourceFiles;
            }
            catch (Exception)
            {
                // Old behaviour because somewhere something went wrong
                var filesByPath = new Dictionary<string, TargetFileInfo>();
                // Any exception above, including a duplicate key from ToDictionary, leads to this
                // path. It lists file names and queries both checksums one file at a time.
                foreach (var file in this.GetValidFiles(source.GetFiles(directory.Path, false)))
                {
                    var checksum = source.GetFileChecksum(file);
                    var simpleChecksum = source.GetSimpleFileChecksum(file);
                    filesByPath.Add(file.ToLowerInvariant(), new TargetFileInfo(file, checksum, simpleChecksum));
                }

                return filesByPath;
            }
        }

        private IEnumerable<SyncDirectory> GetSyncDirectories(IConnectionTarget source, IConnectionTarget destination)
        {
            // Source directories pass through the filters but destination directories do not, so
            // an unfiltered repository directory counts as destination-only. Keys are lower-cased.
            var sourceDirectories = this.GetValidDirectories(source.GetDirectories(true)).ToDictionary(s => s.ToLowerInvariant());
            var destinationDirectories = destination.GetDirectories(true).ToDictionary(s => s.ToLowerInvariant());

            // Source directories come first, using the source spelling of the path.
            // Destination-only ones follow. Example: source {A, B} and destination {a, C} give A
            // on both sides, B on the source only and C on the destination only.
            foreach (var directory in sourceDirectories)
            {
                var syncDirectory = new SyncDirectory
                {
                    Path = directory.Value,
                    ExistsOnSource = true,
                    ExistsOnDestination = destinationDirectories.ContainsKey(directory.Key)
                };

                yield return syncDirectory;
            }

            // Destination-only directories end up marked for deletion by SynchronizeDirectory.
            foreach (var directory in destinationDirectories.Where(d => !sourceDirectories.ContainsKey(d.Key)))
            {
                var syncDirectory = new SyncDirectory
                {
                    Path = directory.Value,
                    ExistsOnSource = false,
                    ExistsOnDestination = true
                };

                yield return syncDirectory;
            }
        }

        /// <summary>
        /// Pairs the files of one directory by lower-cased path, listing source files first and
        /// destination-only files after them.
        /// </summary>
        private IEnumerable<SyncFile> GetSyncFiles(IConnectionTarget source, IFileRepository destination, SyncDirectory directory)
        {
            var sourceFiles = this.ComputeSourceFiles(source, directory);
            var destinationFiles = this.ComputeDestinationFiles(destination, directory);

            // First only add the source files
            foreach (var sourceFile in sourceFiles)
            {
                var existsOnDestination = destinationFiles.ContainsKey(sourceFile.Key);

                var syncFile = new SyncFile
                {
                    Path = sourceFile.Value.Path,
                    ExistsOnSource = true,
                    ExistsOnDestination = existsOnDestination,
                    SourceChecksum = existsOnDestination ? destinationFiles[sourceFile.Key].Checksum : null,
                    DestinationChecksum = sourceFile.Value.Checksum
                };

                yield return syncFile;
            }

            // Destination-only files carry no checksums. They only need ExistsOnSource false to be
            // deleted.
            foreach (var destinationFile in destinationFiles.Where(d => !sourceFiles.ContainsKey(d.Key)))
            {
                var syncFile = new SyncFile
                {
                    Path = destinationFile.Value.Path,
                    ExistsOnSource = false,
                    ExistsOnDestination = true
                };

                yield return syncFile;
            }
        }

        /// <summary>
        /// A directory is valid if any filter accepts it. Union also removes duplicates when
        /// several filters accept the same path.
        /// </summary>
        private IEnumerable<string> GetValidDirectories(IList<string> directories)
        {
            IEnumerable<string> validDirectories = new List<string>();
            foreach (var filter in this.Filters)
            {
                validDirectories = validDirectories.Union(filter.FilterDirectories(directories, p => p));
            }

            return validDirectories;
        }

        private IEnumerable<TargetInfo> GetValidFiles(IEnumerable<TargetInfo> files)
        {
            IEnumerable<TargetInfo> validFiles = new List<TargetInfo>();

            // Non-file entries are removed before filtering. Filters match files by their Path.
            var castedFiles = files.OfType<TargetFileInfo>().Cast<TargetInfo>().ToList();
            foreach (var filter in this.Filters)
            {
                validFiles = validFiles.Union(filter.FilterFiles(castedFiles, f => f.Path));
            }

            return validFiles;
        }

        private IEnumerable<string> GetValidFiles(IList<string> files)
        {
            IEnumerable<string> validFiles = new List<string>();
            foreach (var filter in this.Filters)
            {
                validFiles = validFiles.Union(filter.FilterFiles(files, f => f));
            }

            return validFiles;
        }

        /// <summary>
        /// Each file is added to syncObjects before it is processed, so failed files are reported
        /// too. The copy, skip and delete decision is the same as in RefreshFile.
        /// </summary>
        private void SyncFiles(IConnectionTarget source, IFileRepository destination, SyncDirectory directory, List<SyncElementBase> syncObjects)
        {
            // Exceptions from listing or pairing the files are not caught here and propagate out
            // through RefreshAll.
            var syncFiles = this.GetSyncFiles(source, destination, directory).ToList();
            foreach (var file in syncFiles)
            {
                syncObjects.Add(file);
                file.WasSkipped = true;

                try
                {
                    if (file.ExistsOnSource)
                    {
                        if (!file.ExistsOnDestination
                            || !string.Equals(file.SourceChecksum, file.DestinationChecksum, StringComparison.Ordinal))
                        {
                            file.WasSkipped = false;
                            this.TraceLogger.Info("[SyncManager] Copying file: {0}", file.Path);
                            using (var sourceStream = source.OpenRead(file.Path))
                            using (var destinationStream = destination.OpenWrite(file.Path))
                            {
                                StreamCopy.CopyStream(sourceStream, destinationStream);
                            }
                        }
                        else
                        {
                            this.TraceLogger.Debug("[SyncManager] Skipping file: {0}", file.Path);
                        }
                    }
                    else if (file.ExistsOnDestination)
                    {
                        file.WasSkipped = false;
                        this.TraceLogger.Info("Deleting file: {0}", file.Path);
                        destination.DeleteFile(file.Path);
                    }
                }
                catch (Exception e)
                {
                    // A per-file failure is recorded and the loop continues with the next file.
                    file.Error = e.Message;
                }
            }
        }

        /// <summary>
        /// Deletes destination-only directories and creates source-only ones in the repository,
        /// records the directory, then syncs its files when it exists on both sides.
        /// </summary>
        private void SynchronizeDirectory(IConnectionTarget source, IFileRepository destination, SyncDirectory directory, List<SyncElementBase> syncObjects)
        {
            try
            {
                directory.WasSkipped = true;
                if (!directory.ExistsOnSource && directory.ExistsOnDestination)
                {
                    directory.WasSkipped = false;
                    this.TraceLogger.Info("[SyncManager] Deleting directory: {0}", directory.Path);
                    // Skips the delete when the directory is no longer present at this point.
                    if (destination.DirectoryExists(directory.Path))
                    {
                        destination.DeleteDirectory(directory.Path);
                    }
                }

                if (directory.ExistsOnSource && !directory.ExistsOnDestination)
                {
                    directory.WasSkipped = false;
                    this.TraceLogger.Info("[SyncManager] Creating directory: {0}", directory.Path);
                    destination.CreateDirectory(directory.Path);
                    // Marking the new directory as existing lets its files be copied right away in
                    // this same call.
                    directory.ExistsOnDestination = true;
                }
            }
            catch (Exception e)
            {
                directory.Error = e.Message;
            }
            finally
            {
                // The directory is added whether or not its create or delete failed, and before
                // any of its files.
                syncObjects.Add(directory);
            }

            // A failed create never sets ExistsOnDestination, so the directory's files are not
            // synced. Deleted directories have no files listed.
            if (directory.ExistsOnDestination && directory.ExistsOnSource)
            {
                this.SyncFiles(source, destination, directory, syncObjects);
            }
        }
    }
}
