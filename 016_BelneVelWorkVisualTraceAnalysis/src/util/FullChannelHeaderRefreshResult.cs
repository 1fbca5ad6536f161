/*
 * Holds the outcome of a channel header refresh: headers replaced by freshly read ones, and
 * headers dropped because no fresh match was found.
 */
using System.Collections.Generic;
using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    public class FullChannelHeaderRefreshResult
    {
        public FullChannelHeaderRefreshResult()
        {
            RemovedFullChannelHeaders = new List<FullChannelHeader>();
        }

        public IList<FullChannelHeader> RefreshedFullChannelHeaders { get; set; }

        public IList<FullChannelHeader> RemovedFullChannelHeaders { get; set; }
    }
}
