/*
 * Supplies the base synchronizer with the online partner properties and steps. Unlike the offline
 * variant, every online link is a single direct port-to-port connection with no alternating port.
 */
namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Topology.ConnectionsSynchronizer
{
	using System.Collections.Generic;
	using Interfaces;

	public class OnlineConnectionsSynchronizer : PortConnectionsSynchronizer
	{
		public OnlineConnectionsSynchronizer(ITopologyServices topologyServices, IDeviceViewModelsCatalog devicesCatalog) 
            : base(topologyServices, devicesCatalog)
		{
		}

		protected override string PartnerPortFullNamePropertyName
		{
			get { return "PartnerPortOnlineFullName"; }
		}

		protected override string PartnerPortPropertyName
		{
			get { return "PartnerPortOnline"; }
		}

		protected override ICollection<IDevicePortViewModel> GetConnectedPorts(IDevicePortViewModel devicePort)
		{
			// The result holds at most one port, the online partner if one is set.
			var result = new List<IDevicePortViewModel>();

			if (devicePort.PartnerPortOnline != null)
			{
				result.Add(devicePort.PartnerPortOnline);
			}

			return result;
		}

		protected override IPortViewModel GetPartnerPort(IDevicePortViewModel devicePort)
		{
			return devicePort.PartnerPortOnline;
		}

		protected override string GetPartnerPortFullName(IDevicePortViewModel devicePort)
		{
			return devicePort.PartnerPortOnlineFullName;
		}

        protected override bool PartnerPortIsOutOfSync(IDevicePortViewModel devicePort)
        {
            // This uses the flag alone; there is no validity check here.
            return devicePort.PartnerPortOnlineIsOutOfSync;
        }

        protected override void PerformPortsConnection(IDevicePortViewModel portToUpdate, IDevicePortViewModel portToConnect)
        {
            // Online links are always direct, whatever the owner devices' availability.
            ConnectPortsDirectly(portToUpdate, portToConnect);
        }

        protected override void PerformPortsDisconnection(IDevicePortViewModel portToUpdate, IDevicePortViewModel portToDisconnect)
        {
            // Only portToUpdate's own partner link is cleared. portToDisconnect is not used,
            // because there is no shared port to remove it from.
            RemovePartnerConnection(portToUpdate);
        }

		protected override void SetPartnerPort(IDevicePortViewModel devicePort, IDevicePortViewModel partnerPort)
		{
			devicePort.PartnerPortOnline = partnerPort;
		}
	}
}
