using System.Collections.Generic;
using BelneVel.Contracts.Trace.Model.Features;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.PreparationHelper.Results
{
    /// <summary>
    /// Result of preparing available IO channels.
    /// </summary>
    internal class PrepareAvailableIoChannelResult
    {
        #region Constructors

        /// <summary>
        /// IoChannels starts as an empty list, so callers can read it without a null check unless
        /// it is set to null later.
        /// </summary>
        public PrepareAvailableIoChannelResult()
        {
            this.IoChannels = new List<ChannelDetails>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the analog IO feature config.
        /// </summary>
        public TraceFeatureData AnalogIoFeatureConfig { get; set; }

        /// <summary>
        /// Gets or sets the IO channels.
        /// </summary>
        public List<ChannelDetails> IoChannels { get; set; }

        /// <summary>
        /// Gets or sets the IO feature config.
        /// </summary>
        public TraceFeatureData IoFeatureConfig { get; set; }

        #endregion
    }
}
