/*
 * Contract for an update source: list the versions it offers, then turn a chosen one into a local
 * path while reporting progress and honouring cancellation.
 */
using System.Threading;
using BelneVel.CoreUtil.Configuration;

using System;
using System.Collections.Generic;

namespace BelneVel.WorkVisualUpdaterComponent.UpdateSearchers
{
    public interface IUpdateSearcher
    {
        IEnumerable<UpdateInfo> GetUpdateInfos(CancellationToken cancellationToken);
        string PrepareNeededFiles(UpdateInfo info, Action<double, string> progressSubscriber, CancellationToken cancellationToken);
    }
}
