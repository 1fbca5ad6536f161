namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
    /// <summary>
    /// Represents a container to store a pair of resizable signals.
    /// </summary>
    public class ResizeSignalPair
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResizeSignalPair"/> class.
        /// </summary>
        /// <param name="firstSignal">The first signal.</param>
        /// <param name="secondSignal">The second signal.</param>
        public ResizeSignalPair(ResizeSignal firstSignal, ResizeSignal secondSignal)
        {
            this.FirstSignal = firstSignal;
            this.SecondSignal = secondSignal;
        }

        /// <summary>
        /// Gets or sets the delta.
        /// </summary>
        /// <value>
        /// The delta.
        /// </value>
        public int Delta { get; set; }

        /// <summary>
        /// Gets the first signal.
        /// </summary>
        /// <value>
        /// The first signal.
        /// </value>
        public ResizeSignal FirstSignal { get; private set; }

        /// <summary>
        /// Gets the second signal.
        /// </summary>
        /// <value>
        /// The second signal.
        /// </value>
        public ResizeSignal SecondSignal { get; private set; }

        /// <summary>
        /// Gets whether any signal belongs to a ProcessChannelProxy.
        /// </summary>
        /// <value><c>True</c> if one of the signals belongs to a ProcessChannelProxy, otherwise <c>false</c>.</value>
        public bool EqualsProcessChannelProxy
        {
            get
            {
                // True if either side is a process channel proxy.
                return this.FirstSignal.EqualsProcessChannelProxy
                       || this.SecondSignal.EqualsProcessChannelProxy;
            }
        }
    }
}
