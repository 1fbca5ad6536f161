/*
 * Uploads registered package files to update jobs whose actions wait for a missing package. Files
 * are registered under a key of name, version, type and format, and also under a key without
 * format for packages whose format is empty. Start attaches a job, and its state events all lead
 * to CheckForUploads. That method marks each waiting job-and-package pair as handled so it is
 * queued once, then puts it on a blocking queue. Long-running workers started in the constructor
 * drain the queue, and they clear the mark when an upload throws.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Landalia.Logging;
using BelneVel.FileServer;
using BelneVel.Update.Core;
using BelneVel.Update.Core.Packages;

namespace BelneVel.Update.ClientUtils
{
    public class PackageUploader : IDisposable
    {
        /// <summary>
        /// Jobs whose events this instance handles; Dispose detaches any that are still here.
        /// </summary>
        private readonly List<IUpdateJob> attachedUpdateJobs;
        /// <summary>
        /// Keys from GetKey(package, job) that were already queued or found to have no file,
        /// guarded by uploadsLock.
        /// </summary>
        private readonly HashSet<string> handledUploads;
        private readonly Dictionary<string, IDownloadFile> packageFiles;
        private readonly ReaderWriterLockSlim packageFilesLock;
        /// <summary>
        /// Same files keyed without format; a later registration overwrites an earlier one with the
        /// same name, version and type.
        /// </summary>
        private readonly Dictionary<string, IDownloadFile> packageFilesWithoutPackageFormat;
        private readonly BlockingCollection<UploadTaskData> uploads;
        private readonly ReaderWriterLockSlim uploadsLock;
        private readonly CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Gives each job object a number, starting at 1, that stays the same for that reference.
        /// </summary>
        private readonly System.Runtime.Serialization.ObjectIDGenerator jobNumbers = new System.Runtime.Serialization.ObjectIDGenerator();
        private bool disposed;

        public PackageUploader(int maxConcurrentUploads)
        {
            this.MaxConcurrentUploads = maxConcurrentUploads;
            this.packageFiles = new Dictionary<string, IDownloadFile>(StringComparer.OrdinalIgnoreCase);
            this.packageFilesWithoutPackageFormat = new Dictionary<string, IDownloadFile>(StringComparer.OrdinalIgnoreCase);
            this.packageFilesLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
            
            this.attachedUpdateJobs = new List<IUpdateJob>();
            this.handledUploads = new HashSet<string>();
            this.uploads = new BlockingCollection<UploadTaskData>();
            this.uploadsLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);

            this.cancellationTokenSource = new CancellationTokenSource();
            // Each worker blocks on the queue until the token is canceled; with a count of zero
            // nothing consumes the queue.
            for (int i = 0; i < maxConcurrentUploads; i++)
            {
                Task task = new Task(() => this.ExecuteUpload(this.cancellationTokenSource.Token), this.cancellationTokenSource.Token, TaskCreationOptions.LongRunning);
                task.Start();
            }
        }

        ~PackageUploader()
        {
            // Runs from the finalizer with disposing false, which only sets the disposed flag.
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public int MaxConcurrentUploads { get; }

        public bool IsPackageRegistered(IPackage package)
        {            
            
            try
            {
                this.packageFilesLock.EnterWriteLock();
                
                // A null or empty format is looked up by the format-less key, so it matches a file
                // registered for any format with that name, version and type.
                if (string.IsNullOrEmpty(package.PackageFormat))
                {
                    return this.packageFilesWithoutPackageFormat.ContainsKey(this.GetKeyWithoutPackageFormat(package));
                }
                return this.packageFiles.ContainsKey(GetKey(package));
            }
            finally
            {
                this.packageFilesLock.ExitWriteLock();
            }
        }

        private string GetKeyWithoutPackageFormat(IPackage package)
        {
            return $"{package.Name} ({package.Version}) [{package.PackageType}]";
        }

        public void RegisterPackage([NotNull] IPackage package, [NotNull] IDownloadFile file)
        {
            if (package == null)
            {
                throw new ArgumentNullException(nameof(package));
            }
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }
            
            try
            {
                this.packageFilesLock.EnterWriteLock();
                // Add throws if this full key was registered before, and the finally block still
                // releases the lock. PackageUploaderSession checks IsPackageRegistered first to
                // avoid this.
                this.packageFiles.Add(GetKey(package), file);
                this.packageFilesWithoutPackageFormat[GetKeyWithoutPackageFormat(package)] = file;
            }
            finally
            {
                this.packageFilesLock.ExitWriteLock();
            }
        }

        public void Start([NotNull] IUpdateJob updateJob)
        {
            Logger.Debug("Starting uploader for job", updateJob.Id);
            this.AttachUpdateJob(updateJob);
            // Detaching on completion stops the job's events from reaching this instance once the
            // job ends.
            updateJob.OnCompleted(() => this.DetachUpdateJob(updateJob));
            // Checks right away, because actions may already be waiting before any event fires.
            this.CheckForUploads(updateJob);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Cancel ends each worker's consuming loop, and after CompleteAdding any
                    // further Add on the queue throws InvalidOperationException.
                    this.cancellationTokenSource.Cancel();
                    // ToArray takes a copy because DetachUpdateJob removes jobs from the list
                    // during the loop.
                    foreach (IUpdateJob updateJob in this.attachedUpdateJobs.ToArray())
                    {
                        this.DetachUpdateJob(updateJob);
                    }
                    this.attachedUpdateJobs.Clear();
                    this.uploads.CompleteAdding();
                }
            }

            this.disposed = true;
        }

        private static string GetKey([NotNull] IPackage package)
        {
            return $"{package.Name} ({package.Version}) [{package.PackageType},{package.PackageFormat}]";
        }

        private string GetKey([NotNull] IPackage package, [NotNull] IUpdateJob updateJob)
        {
            // The job prefix keeps the same package apart across jobs, for example "7#1->Tool
            // (1.2) [App,zip]"; jobs of different targets may share an id, so the job object is numbered too.
            long jobNumber;
            lock (this.jobNumbers)
            {
                jobNumber = this.jobNumbers.GetId(updateJob, out _);
            }
            return $"{updateJob.Id}#{jobNumber}->{package.Name} ({package.Version}) [{package.PackageType},{package.PackageFormat}]";
        }

        private void AttachUpdateJob(IUpdateJob updateJob)
        {
            this.attachedUpdateJobs.Add(updateJob);
            updateJob.IsExecutingChanged += this.OnIsExecutingChanged;
            updateJob.StateChanged += this.OnStateChanged;
            updateJob.ActionStateChanged += this.OnActionStateChanged;
        }
        
        private void CheckForUploads(IUpdateJob updateJob)
        {
            // Jobs that are not executing are skipped; IsExecutingChanged brings them back here
            // once they start.
            if (!updateJob.IsExecuting)
            {
                return;
            }
            foreach (IUpdateJobAction action in updateJob.Actions.Where(a => a.State == UpdateJobActionState.WaitForMissingPackage))
            {
                IPackage package = action.Instruction.ToPackage();
                // This is a quick read-locked check. HandleUpload repeats it under the write lock,
                // so two threads scanning the same job cannot queue one upload twice.
                if (this.IsUploadHandled(package, updateJob))
                {
                    continue;
                }
                IDownloadFile file;
                if (this.TryGetFile(package, out file))
                {
                    this.HandleUpload(new UploadTaskData
                    {
                        File = file,
                        Package = package,
                        UpdateJob = updateJob
                    });
                }
                else
                {
                    Logger.Warn("Unknown package {0} can not be uploaded.", package.ToDisplayString());
                    // The unknown package is still marked handled, with a null file, so the
                    // warning is logged once per job and package instead of on every event.
                    this.HandleUpload(new UploadTaskData()
                    {
                        File = null,
                        Package = package,
                        UpdateJob = updateJob
                    });
                }
            }
        }

        private void DetachUpdateJob(IUpdateJob updateJob)
        {
            if (updateJob == null)
            {
                return;
            }
            this.attachedUpdateJobs.Remove(updateJob);
            updateJob.IsExecutingChanged -= this.OnIsExecutingChanged;
            updateJob.StateChanged -= this.OnStateChanged;
            updateJob.ActionStateChanged -= this.OnActionStateChanged;
        }
        
        private void ExecuteUpload(CancellationToken cancellationToken)
        {
            // Canceling the token makes the consuming enumeration throw
            // OperationCanceledException, which ends this worker.
            foreach (UploadTaskData uploadData in this.uploads.GetConsumingEnumerable(cancellationToken))
            {
                try
                {
                    IPackage package = uploadData.Package;
                    // A missing or unreadable file throws here and takes the same path as a failed
                    // upload.
                    using (Stream stream = uploadData.File.OpenRead())
                    {
                        uploadData.UpdateJob.UploadPackage(
                            package.Name, package.Version, package.PackageType, package.PackageFormat, stream);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error($"Error uploading package {uploadData.Package}.", ex);
                    // Clearing the mark lets the job's next state event queue the same package
                    // again.
                    this.SetUploadUnhandled(uploadData);
                }
            }
        }

        private void HandleUpload(UploadTaskData uploadTaskData)
        {
            try
            {
                this.uploadsLock.EnterWriteLock();
                string key = GetKey(uploadTaskData.Package, uploadTaskData.UpdateJob);
                // Check and add happen under one write lock, so a key is queued at most once until
                // SetUploadUnhandled clears it.
                if (this.handledUploads.Contains(key))
                {
                    return;
                }
                this.handledUploads.Add(key);

                // Only entries with a file reach the workers; the others stay marked as handled.
                if (uploadTaskData.File != null)
                {
                    this.uploads.Add(uploadTaskData);
                }
            }
            finally
            {
                this.uploadsLock.ExitWriteLock();
            }
        }

        private bool IsUploadHandled(IPackage package, IUpdateJob updateJob)
        {
            try
            {
                this.uploadsLock.EnterReadLock();
                return this.handledUploads.Contains(GetKey(package, updateJob));
            }
            finally
            {
                this.uploadsLock.ExitReadLock();
            }
        }

        private void OnActionStateChanged(object sender, UpdateJobActionEventArgs e)
        {
            // All three handlers cast the sender to IUpdateJob and rescan that job's actions.
            this.CheckForUploads((IUpdateJob)sender);
        }

        private void OnIsExecutingChanged(object sender, EventArgs e)
        {
            this.CheckForUploads((IUpdateJob)sender);
        }

        private void OnStateChanged(object sender, EventArgs e)
        {
            this.CheckForUploads((IUpdateJob)sender);
        }

        private void SetUploadUnhandled(UploadTaskData data)
        {
            try
            {
                this.uploadsLock.EnterWriteLock();
                string key = GetKey(data.Package, data.UpdateJob);
                if (!this.handledUploads.Contains(key))
                {
                    return;
                }
                this.handledUploads.Remove(key);
            }
            finally
            {
                this.uploadsLock.ExitWriteLock();
            }
        }

        private bool TryGetFile([NotNull] IPackage package, out IDownloadFile file)
        {
            if (package == null)
            {
                throw new ArgumentNullException(nameof(package));
            }

            try
            {
                this.packageFilesLock.EnterReadLock();
                
                // Uses the same key choice as IsPackageRegistered, so a package reported as
                // registered there is found here.
                if (string.IsNullOrEmpty(package.PackageFormat))
                {
                    return this.packageFilesWithoutPackageFormat.TryGetValue(GetKeyWithoutPackageFormat(package), out file);
                }
                return this.packageFiles.TryGetValue(GetKey(package), out file);
            }
            finally
            {
                this.packageFilesLock.ExitReadLock();
            }
        }

        private static readonly ILogger Logger = LoggerFactory.GetLogger<PackageUploader>();

        /// <summary>
        /// One queued upload: the target job, the package identity and its file, which is null when
        /// no file is registered.
        /// </summary>
        private class UploadTaskData
        {
            public IDownloadFile File { get; set; }

            public IPackage Package { get; set; }

            public IUpdateJob UpdateJob { get; set; }
        }
    }
}
