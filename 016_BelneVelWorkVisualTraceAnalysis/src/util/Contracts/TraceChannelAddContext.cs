using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;

namespace BelneVel.WorkVisual.Trace.Analysis.util.Contracts
{
    /// <summary>
    /// What the add trace channel command needs: the channel to add, the folder of its trace files
    /// and the trace info (motion infos, trigger) it belongs to.
    /// </summary>
    public class TraceChannelAddContext
    {
        /// <summary>
        /// Gets or sets the channel to add.
        /// </summary>
        public FullChannelHeader FullChannelHeader { get; set; }

        /// <summary>
        /// Gets or sets the folder holding the trace files.
        /// </summary>
        public string TraceDirectory { get; set; }

        /// <summary>
        /// Gets or sets the trace info of the trace the channel belongs to.
        /// </summary>
        public TraceInfo TraceInfo { get; set; }
    }
}
