/*
 * Common base for directory sync actions; it requires a post-sync action, which the SyncAction
 * base leaves optional.
 */
using JetBrains.Annotations;
using BelneVel.WorkOnline.Synchronization.PostSyncActions;
using BelneVel.WorkOnline.Synchronization.SyncActionParameters;
using System;

namespace BelneVel.WorkOnline.Synchronization.SyncActions
{
    public abstract class DirectorySyncAction : SyncAction
    {
        protected DirectorySyncAction([NotNull] ISyncActionParameters parameters, [NotNull] IPostSyncAction postSyncAction)
            : base(parameters, postSyncAction)
        {
            // Runs after the base constructor, so a null parameters argument is reported first.
            if (postSyncAction == null)
            {
                throw new ArgumentNullException("resetModification");
            }
        }
    }
}
