using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Synchronization
{
    /// <summary>
    /// Represents a file or directory for synchronization.
    /// </summary>
    public class DownloadSyncItem : SyncItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadSyncItem" /> class with a modification.
        /// </summary>
        /// <param name="modification">Modifications on source</param>
        public DownloadSyncItem(Modification modification)
        {
            this.Modification = modification;
            this.IsActive = true;
        }

        /// <summary>
        /// Initializes a new <see cref="DownloadSyncItem"/> class without modification
        /// </summary>
        /// <param name="path">Target path</param>
        /// <param name="checksum">Target checksum</param>
        public DownloadSyncItem(string path, string checksum)
        {
            this.IsActive = true;
            this.TargetPath = path;
            this.TargetChecksum = checksum;
        }
    }
}
