using System.Collections.Generic;
using System.Linq;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters
{
    /// <summary>
    /// Selected channels of one module, name and ID shown as one entry: the same channel for
    /// several instances, or contiguous ranges of it.
    /// </summary>
    public class GroupedChannelDetailsAdapter : CanExecuteEnabledPropertyChangedNotifier
    {
        /// <summary>Initializes a new instance of the <see cref="GroupedChannelDetailsAdapter" /> class.</summary>
        /// <param name="channelDetails">The channels of the group; the first one names it.</param>
        public GroupedChannelDetailsAdapter(List<ChannelDetails> channelDetails)
        {
            this.ChannelDetails = channelDetails ?? new List<ChannelDetails>();
        }

        /// <summary>Gets the channels of the group.</summary>
        public List<ChannelDetails> ChannelDetails { get; private set; }

        /// <summary>Gets the module name of the group.</summary>
        public string ModuleName => this.First?.ModuleName;

        /// <summary>Gets the channel name of the group.</summary>
        public string Name => this.First?.Name;

        /// <summary>Gets the channel ID of the group.</summary>
        public int ID => this.First?.ID ?? -1;

        /// <summary>Gets the first start ID of the group's ranges.</summary>
        public int StartID => this.ChannelDetails.Any() ? this.ChannelDetails.Min(c => c.StartID) : -1;

        /// <summary>Gets the last end ID of the group's ranges.</summary>
        public int EndID => this.ChannelDetails.Any() ? this.ChannelDetails.Max(c => c.EndID) : -1;

        /// <summary>Gets the instances of all channels of the group, in order, each once.</summary>
        public List<int> Instances => this.ChannelDetails.Where(c => c.Instances != null).SelectMany(c => c.Instances).Distinct().OrderBy(i => i).ToList();

        private ChannelDetails First => this.ChannelDetails.FirstOrDefault();

        /// <inheritdoc />
        public override string ToString()
        {
            if (this.First == null)
            {
                return string.Empty;
            }

            List<int> groupInstances = this.Instances;
            if (groupInstances.Any())
            {
                return this.ModuleName + "[" + string.Join(",", groupInstances) + "]: " + this.Name;
            }

            if (this.ChannelDetails.Count == 1)
            {
                return this.First.ToString();
            }

            return this.ModuleName + ": " + this.Name + "[" + this.StartID + " - " + this.EndID + "]";
        }
    }
}
