using System.Collections.Generic;
using BelneVel.Contracts.Trace.Model.Features;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts
{
    /// <summary>
    /// Builds channel details from trace feature data, and groups or ungroups them.
    /// </summary>
    public interface IChannelManager
    {
        /// <summary>
        /// The instances list selects which module instances are included. typeFilter is a params
        /// array, so it can be omitted.
        /// </summary>
        IList<ChannelDetails> GetChannelDetails(TraceFeatureData traceFeatureData, List<int> instances, bool group, bool excludeFilterElements, params string[] typeFilter);

        /// <summary>
        /// Gets all channels of the feature for the instances, one entry per channel (not grouped, nothing filtered).
        /// </summary>
        IList<ChannelDetails> GetChannelDetails(TraceFeatureData traceFeatureData, List<int> instances);

        /// <summary>
        /// Builds details only for the channel IDs listed in the given module.
        /// </summary>
        IList<ChannelDetails> GetChannelDetailsByIds(TraceFeatureData traceFeatureData, Module module, bool group, bool excludeFilterElements, params string[] typeFilter);

        IList<ChannelDetails> GroupChannelDetails(IList<ChannelDetails> channelDetails);

        IEnumerable<ChannelDetails> UngroupChannelDetails(IList<ChannelDetails> channelDetails);

        /// <summary>
        /// Lists the channel IDs that the given details cover.
        /// </summary>
        IEnumerable<int> GetChannelIds(ChannelDetails channelDetails);

        /// <summary>
        /// Returns whether or not the channel details has the specified id
        /// </summary>
        /// <param name="channelDetails">the channel details instance</param>
        /// <param name="id">the id</param>
        /// <returns>true if the channel details has the specifid id</returns>
        bool ChannelDetailsContainId(ChannelDetails channelDetails, int id);
    }
}
