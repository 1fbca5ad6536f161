/*
 * Turns one sync item into zero or more sync actions, and is disposable.
 */
using System;
using System.Collections.Generic;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Synchronization
{
    public interface ISyncActionFactory : IDisposable
    {
        IEnumerable<ISyncAction> CreateSyncActions(SyncItem syncItem);
    }
}
