/*
 * Common base for file sync actions; like DirectorySyncAction, it refuses a null post-sync action
 * that SyncAction itself accepts.
 */
using System;
using JetBrains.Annotations;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization.PostSyncActions;

namespace BelneVel.WorkOnline.Synchronization.SyncActions
{
    public abstract class FileSyncAction : SyncAction
    {
        protected FileSyncAction([NotNull] ISyncActionParameters parameters, [NotNull] IPostSyncAction postSyncAction)
            : base(parameters, postSyncAction)
        {
            // Checked only after the base constructor has run.
            if (postSyncAction == null)
            {
                throw new ArgumentNullException("resetModification");
            }
        }
    }
}
