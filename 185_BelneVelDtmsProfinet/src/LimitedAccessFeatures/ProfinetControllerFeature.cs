/*
 * Reports the Profinet controller feature as in use while the communication DTM's channel has at
 * least one child DTM. It raises the in-use change notification whenever a child is added to or
 * removed from that channel.
 */
using Syritia.Fdt.Container;
using BelneVel.Dtms.Profinet.Interfaces;
using System;
using System.Linq;

namespace BelneVel.Dtms.Profinet.LimitedAccessFeatures
{
	[Serializable]
	public class ProfinetControllerFeature : ProfinetFeature
	{
		public override string Name
		{
			get { return @"ProfinetControllerFeature"; }
		}

		protected override bool? FeatureIsInUse()
		{
			// Yields null, not false, when there is no DTM or no channel; an empty child list
			// gives false.
			return ProfinetCommunicationDtm?.CommunicationChannel?.Children.Any();
		}

		protected override void SubscribeToCommunicationDtmEvents(IProfinetCommunicationDtm profinetCommunicationDtm)
		{
			var communicationChannel = profinetCommunicationDtm.CommunicationChannel;

			if (communicationChannel != null)
			{
				communicationChannel.ChildAdded += OnCommunicationChannelChildChanged;
				communicationChannel.ChildRemoved += OnCommunicationChannelChildChanged;
			}
		}

		private void OnCommunicationChannelChildChanged(object sender, Dtms.Base.EventArgs.DtmEventArgs dtmEventArgs)
		{
			OnIsInUseChanged();
		}
	}
}
