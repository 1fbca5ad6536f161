namespace BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter
{
    using Landalia.Trace.Core.FileReader;

    /// <summary>
    /// The values of one channel as the analysis reads them: the trace core's channel data set with
    /// the time step between two of its values.
    /// </summary>
    public class ChannelDataSet : Landalia.Trace.Core.FileReader.ChannelDataSet
    {
        /// <summary>
        /// An empty channel of <paramref name="header"/>; its time step starts as the channel's scaling factor.
        /// </summary>
        public ChannelDataSet(ChannelHeader header)
            : base(header)
        {
            this.scaleFactor = this.ScaleFactor;
        }

        /// <summary>
        /// A copy of the values, header, markers, start time and time step of <paramref name="dataSet"/>.
        /// </summary>
        public ChannelDataSet(ChannelDataSet dataSet)
            : base(dataSet, dataSet.ChannelHeader)
        {
            this.StartTime = dataSet.StartTime;
            this.Markers.AddRange(dataSet.Markers);
            this.scaleFactor = dataSet.scaleFactor;
        }

        /// <summary>
        /// Time step between two values in seconds (the scaling factor of the trace's time channel
        /// once the channel is shown); the header's scaling factor is left as read.
        /// </summary>
        public double scaleFactor { get; set; }
    }
}
