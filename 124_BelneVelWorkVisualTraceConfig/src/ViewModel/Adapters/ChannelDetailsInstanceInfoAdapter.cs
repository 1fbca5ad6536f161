using System.Collections.ObjectModel;
using System.Linq;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters
{
    /// <summary>
    /// An available channel of the user page with one check box per instance (axis); a channel
    /// without instances has a single check box.
    /// </summary>
    public class ChannelDetailsInstanceInfoAdapter : CanExecuteEnabledPropertyChangedNotifier
    {
        /// <summary>The number of instance check boxes offered for a channel with instances.</summary>
        public const int MaxNumberOfInstances = 12;

        /// <summary>Initializes a new instance of the <see cref="ChannelDetailsInstanceInfoAdapter" /> class.</summary>
        /// <param name="channelDetails">The channel.</param>
        /// <param name="hasNoInstances">Whether the channel has no instances (one check box only).</param>
        public ChannelDetailsInstanceInfoAdapter(ChannelDetails channelDetails, bool hasNoInstances)
        {
            this.ChannelDetails = channelDetails;
            this.HasNoInstances = hasNoInstances;
            int count = hasNoInstances ? 1 : MaxNumberOfInstances;
            this.ActiveInstances = new ObservableCollection<ActiveInstanceAdapter>(Enumerable.Range(1, count).Select(id => new ActiveInstanceAdapter(id)));
        }

        /// <summary>Gets the channel.</summary>
        public ChannelDetails ChannelDetails { get; private set; }

        /// <summary>Gets a value indicating whether the channel has no instances.</summary>
        public bool HasNoInstances { get; private set; }

        /// <summary>Gets the check boxes of the instances, by Id from 1.</summary>
        public ObservableCollection<ActiveInstanceAdapter> ActiveInstances { get; private set; }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.ChannelDetails == null ? string.Empty : this.ChannelDetails.DisplayName;
        }
    }
}
