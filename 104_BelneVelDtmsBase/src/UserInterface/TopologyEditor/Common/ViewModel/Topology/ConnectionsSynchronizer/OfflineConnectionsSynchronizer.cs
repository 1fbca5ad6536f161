/*
 * Keeps offline partner-port links between device ports consistent by giving the base synchronizer
 * the offline property names, accessors and connect/disconnect steps. A port on an
 * always-available device that connects to a port on a device that is not always available is
 * linked through an alternating port, which holds a sorted list of partner ports. Other pairs are
 * connected directly. FullName and PartnerPortOffline changes are handled here before the base
 * handler runs. Disconnecting from an alternating port removes one entry and clears the owner's
 * partner once the list is empty.
 */
namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Topology.ConnectionsSynchronizer
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using Infrastructure;
	using Interfaces;
	using Port;

	public class OfflineConnectionsSynchronizer : PortConnectionsSynchronizer
	{
		public OfflineConnectionsSynchronizer(ITopologyServices topologyServices, IDeviceViewModelsCatalog devicesCatalog) 
            : base(topologyServices, devicesCatalog)
		{
		}

		protected override string PartnerPortFullNamePropertyName
		{
			get { return "PartnerPortOfflineFullName"; }
		}

		protected override string PartnerPortPropertyName
		{
			get { return "PartnerPortOffline"; }
		}
		
		/// <summary>
		/// The partner is tested independently against both interfaces. An alternating port
		/// contributes all its connected device ports, and a plain device port contributes itself.
		/// A null partner, or a partner of another kind, yields an empty list.
		/// </summary>
		protected override ICollection<IDevicePortViewModel> GetConnectedPorts(IDevicePortViewModel devicePort)
		{
			var result = new List<IDevicePortViewModel>();

			var partnerPort = devicePort.PartnerPortOffline;

			var alternatingPortViewModel = partnerPort as IAlternatingPortViewModel;
			if (alternatingPortViewModel != null)
			{
				result.AddRange(alternatingPortViewModel.ConnectedDevicePorts);
			}

			var partnerDevicePort = partnerPort as IDevicePortViewModel;
			if (partnerDevicePort != null)
			{
				result.Add(partnerDevicePort);
			}

			return result;
		}

		protected override IPortViewModel GetPartnerPort(IDevicePortViewModel devicePort)
		{
			return devicePort.PartnerPortOffline;
		}

		protected override string GetPartnerPortFullName(IDevicePortViewModel devicePort)
		{
			return devicePort.PartnerPortOfflineFullName;
		}

		protected override void OnDevicePortPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
		{
			var devicePort = (IDevicePortViewModel)sender;

			switch (eventArgs.PropertyName)
			{
                case "FullName":
                    UpdatePortsFullNameInAffectedPartnerConnection(devicePort);
                    break;
                // A direct partner set here can be replaced by an alternating port when the device
                // availability rule requires one.
                case "PartnerPortOffline":
				    AdjustPartnerPortOfflineValue(devicePort);
                    break;
			}

			// The base handler runs after the offline-specific handling, for every property name.
			base.OnDevicePortPropertyChanged(sender, eventArgs);
		}

		protected override bool PartnerPortIsOutOfSync(IDevicePortViewModel devicePort)
		{
			// An invalid port is never reported as out of sync offline, whatever its flag says.
			return devicePort.IsValid && devicePort.PartnerPortOfflineIsOutOfSync;
		}

		protected override void PerformPortsConnection(IDevicePortViewModel portToUpdate, IDevicePortViewModel portToConnect)
		{
			// For example, a port on always-available device A connecting to a port on device B,
			// which is not always available, goes through an alternating port. Connecting in the
			// other direction, from B's port to A's, connects directly.
			if (AlternatingConnectionMustBeSet(portToUpdate, portToConnect))
			{
				ConnectPortsViaAlternatingPort(portToUpdate, portToConnect);
			}
			else
			{
				ConnectPortsDirectly(portToUpdate, portToConnect);
			}
		}

		protected override void PerformPortsDisconnection(IDevicePortViewModel portToUpdate, IDevicePortViewModel portToDisconnect)
		{
			// If the port holds an alternating port, only portToDisconnect leaves it. Otherwise
			// the whole direct partner link is removed.
			var alternatingPort = portToUpdate.PartnerPortOffline as IAlternatingPortViewModel;

			if (alternatingPort != null)
			{
				DisconnectFromAlternatingPort(alternatingPort, portToDisconnect);
			}
			else
			{
				RemovePartnerConnection(portToUpdate);
			}
		}

		protected override void SetPartnerPort(IDevicePortViewModel devicePort, IDevicePortViewModel partnerPort)
		{
			devicePort.PartnerPortOffline = partnerPort;
		}


		private static void AdjustPartnerPortOfflineValue(IDevicePortViewModel changedPort)
		{
			var connectedPort = changedPort.PartnerPortOffline as IDevicePortViewModel;
			// Alternating or null partners need no adjustment.
			if (connectedPort == null)
			{
				return;
			}

			if (AlternatingConnectionMustBeSet(changedPort, connectedPort))
			{
				ConnectPortsViaAlternatingPort(changedPort, connectedPort);
			}
		}

		private static bool AlternatingConnectionMustBeSet(IDevicePortViewModel changedPort, IDevicePortViewModel partnerPort)
		{
			// Both always available, or neither, gives false, so the ports are connected directly.
			return changedPort.OwnerDevice.IsAlwaysAvailable && !partnerPort.OwnerDevice.IsAlwaysAvailable;
		}

		private static void ConnectPortsViaAlternatingPort(IDevicePortViewModel alwaysAvailablePort, IDevicePortViewModel notAlwaysAvailablePort)
		{
			// An existing alternating port is reused. A new one is created only when the current
			// partner is not alternating, which replaces any direct partner.
			var alternatingPort = alwaysAvailablePort.PartnerPortOffline as IAlternatingPortViewModel;

			if (alternatingPort == null)
			{
				SetNewAlternatingConnection(alwaysAvailablePort, notAlwaysAvailablePort);
			}
			else
			{
				UpdateAlternatingConnection(alternatingPort, notAlwaysAvailablePort);
			}
		}

		private static void SetNewAlternatingConnection(IDevicePortViewModel alwaysAvailablePort, IDevicePortViewModel notAlwaysAvailablePort)
		{
			alwaysAvailablePort.PartnerPortOffline = new AlternatingPortViewModel(new[] { notAlwaysAvailablePort });
		}

		private static void UpdateAlternatingConnection(IAlternatingPortViewModel alternatingPort, IDevicePortViewModel notAlwaysAvailablePort)
		{
			// The Contains check prevents duplicate entries. Sorting after each addition keeps the
			// list ordered.
			if (!alternatingPort.ConnectedDevicePorts.Contains(notAlwaysAvailablePort))
			{
				alternatingPort.ConnectedDevicePorts.Add(notAlwaysAvailablePort);
				alternatingPort.ConnectedDevicePorts.Sort();
			}
		}

		private void DisconnectFromAlternatingPort(IAlternatingPortViewModel alternatingPort, IDevicePortViewModel portToDisconnect)
		{
			alternatingPort.ConnectedDevicePorts.Remove(portToDisconnect);

			// When the last port is removed, the port that owns this alternating port has its
			// offline partner cleared, so no empty alternating port remains attached.
			if (!alternatingPort.ConnectedDevicePorts.Any())
			{
				FindPortByItsPartner(alternatingPort).PartnerPortOffline = null;
			}
		}

        private void UpdatePortsFullNameInAffectedPartnerConnection(IDevicePortViewModel changedPort)
        {
            foreach (var partnerPort in GetConnectedPorts(changedPort))
            {
                // The check uses the concrete AlternatingPortViewModel type. Partners linked
                // through an alternating port keep their stored name, and only direct partners
                // receive the new FullName.
                var isPartnerConnectionAlternating = partnerPort.PartnerPortOffline is AlternatingPortViewModel;

                if (!isPartnerConnectionAlternating)
                {
                    partnerPort.PartnerPortOfflineFullName = changedPort.FullName;
                }
            }
        }
	}
}
