using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Synchronization
{
    /// <summary>
    /// Container class for determining conflicts for synchronization when downloading
    /// </summary>
    public class DownloadConflictLogic : IConflictLogic
    {
        /// <inheritdoc/>
        public SyncConflict ComputeConflict(Modification modification)
        {
            // Downloads never report a conflict for any modification.
            return null;
        }
    }
}
