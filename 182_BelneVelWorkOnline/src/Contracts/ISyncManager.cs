/*
 * Contracts for synchronizing a repository with connection targets. ISyncManager is initialized
 * with a source, a destination and a progress sink, then refreshes modifications, builds download
 * or upload jobs from modifications, and runs a job. ISyncProgress reports percentages and carries
 * a cancel flag. ISyncService announces download and upload starts, which listeners can cancel,
 * and their completion.
 */
using System.Collections.Generic;
using BelneVel.WorkOnline.Synchronization;

namespace BelneVel.WorkOnline.Contracts
{
    public interface ISyncManager
    {
        SyncJob CreateDownloadSyncJob(IFileRepository fileRepository, ICollection<Modification> modifications);
        SyncJob CreateUploadSyncJob(IFileRepository fileRepository, ICollection<Modification> selectedModifications,
            ICollection<Modification> allModifications);

        void Initialize(IConnectionTarget source, IConnectionTarget destination, ISyncProgress progress);
        IList<SyncElementBase> RefreshAll(IFileRepository fileRepository, ISyncProgress progress);
        SyncFile RefreshFile(IFileRepository fileRepository, IFile file);
        void Synchronize(SyncJob job);
    }

    public interface ISyncProgress : System.IDisposable
    {
        bool Canceled { get; set; }

        void Progress(double progressPercentage, object userState);
    }

    public interface ISyncService
    {
        event System.EventHandler<SynchronizationEventArgs> DownloadFinished;
        event System.EventHandler<System.ComponentModel.CancelEventArgs> DownloadStarting;
        event System.EventHandler<SynchronizationEventArgs> UploadFinished;
        event System.EventHandler<System.ComponentModel.CancelEventArgs> UploadStarting;
        void RequestDownload(string path);
    }
    public enum SyncResultType
    {
        Success,
        None,
        Error,
        /// <summary>
        /// SynchSucceeded is an alias of Success.
        /// </summary>
        SynchSucceeded = Success
    }
}
