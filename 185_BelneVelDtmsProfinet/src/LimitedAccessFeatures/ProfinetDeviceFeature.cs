/*
 * Reports the Profinet device feature as in use exactly when the communication DTM's
 * UseDeviceStack flag is set. It raises the in-use change notification each time that flag's
 * change event fires.
 */
using Syritia.Fdt.Container;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Profinet.Interfaces;
using System;

namespace BelneVel.Dtms.Profinet.LimitedAccessFeatures
{
	[Serializable]
	public class ProfinetDeviceFeature : ProfinetFeature
	{
		public override string Name
		{
			get { return @"ProfinetDeviceFeature"; }
		}

		protected override bool? FeatureIsInUse()
		{
			return ProfinetCommunicationDtm?.UseDeviceStack;
		}

		protected override void SubscribeToCommunicationDtmEvents(IProfinetCommunicationDtm profinetCommunicationDtm)
		{
			profinetCommunicationDtm.UseDeviceStackChanged += OnProfinetCommunicationDtmUseDeviceStackChanged;
		}

		/// <summary>
		/// The new flag value passed in is not used; listeners read IsInUse again.
		/// </summary>
		private void OnProfinetCommunicationDtmUseDeviceStackChanged(object sender, bool b)
		{
			OnIsInUseChanged();
		}
	}
}
