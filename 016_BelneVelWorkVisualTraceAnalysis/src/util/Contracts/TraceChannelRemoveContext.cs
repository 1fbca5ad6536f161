namespace BelneVel.WorkVisual.Trace.Analysis.util.Contracts
{
    /// <summary>
    /// What the remove trace channel command needs: which channel of which trace and files, and
    /// whether its trace info adapter is removed and its colour freed with it.
    /// </summary>
    public class TraceChannelRemoveContext
    {
        /// <summary>
        /// Creates a context for removing one channel.
        /// </summary>
        /// <param name="shouldInfoAdapterBeRemovedFromTraceInfo">Whether the channel's info adapter leaves the trace info.</param>
        /// <param name="shouldChannelColorBeFreed">Whether the channel's colour goes back to the free colours.</param>
        public TraceChannelRemoveContext(bool shouldInfoAdapterBeRemovedFromTraceInfo, bool shouldChannelColorBeFreed)
        {
            this.ShouldInfoAdapterBeRemovedFromTraceInfo = shouldInfoAdapterBeRemovedFromTraceInfo;
            this.ShouldChannelColorBeFreed = shouldChannelColorBeFreed;
        }

        /// <summary>
        /// Gets whether the channel's info adapter leaves the trace info.
        /// </summary>
        public bool ShouldInfoAdapterBeRemovedFromTraceInfo { get; private set; }

        /// <summary>
        /// Gets whether the channel's colour goes back to the free colours.
        /// </summary>
        public bool ShouldChannelColorBeFreed { get; private set; }

        /// <summary>
        /// Gets or sets the channel name.
        /// </summary>
        public string ChannelName { get; set; }

        /// <summary>
        /// Gets or sets the full path of the channel's dat (header) file.
        /// </summary>
        public string DatFileFullPath { get; set; }

        /// <summary>
        /// Gets or sets the name of the channel's bin (data) file.
        /// </summary>
        public string BinFileName { get; set; }

        /// <summary>
        /// Gets or sets the trace result name.
        /// </summary>
        public string TraceName { get; set; }
    }
}
