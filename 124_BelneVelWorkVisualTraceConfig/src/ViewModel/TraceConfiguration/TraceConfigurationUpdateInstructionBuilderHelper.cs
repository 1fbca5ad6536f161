/*
 * Lazily yields the channel IDs configured for a module that the selected channel details do not
 * cover, using the channel manager to map details to IDs.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.SmartHMI.Trace.util;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;


namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration
{
	public static class TraceConfigurationUpdateInstructionBuilderHelper
	{
		public static IEnumerable<int> GetMissingChannelsFromChannelDetails(
			[NotNull] Module module, [NotNull] IList<ChannelDetails> channelDetails,
			[NotNull] IChannelManager channelManager)
		{
			var moduleName = module.Name.RemoveInstanceSelector();

			var affectedChannelDetails = channelDetails.Where(cd => cd.ModuleName.Equals(moduleName)).ToList();

			// Details match by exact, case-sensitive module name. When their count equals the
			// number of configured IDs, nothing is yielded and the IDs are not compared.
			if (affectedChannelDetails.Count == module.Channel.Count) yield break;

			var channelsOfModule = affectedChannelDetails.SelectMany(channelManager.GetChannelIds).ToList();

			// Except also drops duplicates. For configured IDs 1,2,3 and detail IDs 1,2, only 3 is
			// checked further, and it is yielded if no detail contains it.
			var channelNotFound = module.Channel.Except(channelsOfModule).ToList();
			foreach (var channelNr in channelNotFound)
			{
				var channelDetailsContainingChannelId = false;
				foreach (var channelDetail in affectedChannelDetails)
				{
					channelDetailsContainingChannelId =
						channelManager.ChannelDetailsContainId(channelDetail, channelNr);
					if (channelDetailsContainingChannelId) break;
				}

				if (!channelDetailsContainingChannelId)
					yield return channelNr;
			}
		}
	}
}
