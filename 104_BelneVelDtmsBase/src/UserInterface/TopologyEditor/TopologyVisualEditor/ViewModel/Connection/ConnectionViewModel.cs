/*
 * Holds link data for the topology diagram, where each connection joins two device ports and keys
 * each end by the owning device's station display name and the port's full name. The base class
 * subscribes to both owner devices and keeps those keys in step when a station name changes.
 * Offline connections are always shown and removable. Online connections are fixed, shown only
 * while their source port reports differing online information, and raise IsVisible when that flag
 * changes.
 */
using System.ComponentModel;
using JetBrains.Annotations;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using Northwoods.GoXam.Model;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Connection {
	
	public abstract class ConnectionViewModel : GraphLinksModelLinkData<string, string> {
		public IDevicePortViewModel PortFrom { get; }

		public IDevicePortViewModel PortTo { get; }

		/// <summary>
		/// The base call reads the owner devices' station names before any other code runs, so both
		/// ports and their owner devices must be non-null.
		/// </summary>
		protected ConnectionViewModel(IDevicePortViewModel portFrom, IDevicePortViewModel portTo) : base(portFrom.OwnerDevice.StationName.DisplayName, portFrom.FullName, portTo.OwnerDevice.StationName.DisplayName, portTo.FullName) {
			PortFrom = portFrom;
			PortTo = portTo;
			PortFrom.OwnerDevice.PropertyChanged += new PropertyChangedEventHandler(OnPortOwnerPropertyChanged);
			PortTo.OwnerDevice.PropertyChanged += new PropertyChangedEventHandler(OnPortOwnerPropertyChanged);
		}

		private void OnPortOwnerPropertyChanged(object sender, PropertyChangedEventArgs eventArgs) {
			if (!(eventArgs.PropertyName == "StationName"))
				return;
			// Each end is rewritten on its own, and only when its stored port key differs from the
			// port's current FullName; the station key is updated together with the port key.
			if (FromPort != PortFrom.FullName) {
				From = PortFrom.OwnerDevice.StationName.DisplayName;
				FromPort = PortFrom.FullName;
			}
			if (ToPort == PortTo.FullName)
				return;
			To = PortTo.OwnerDevice.StationName.DisplayName;
			ToPort = PortTo.FullName;
		}

		public abstract bool IsRemovable { get; }

		public abstract bool IsVisible { get; }

	}

	public class OfflineConnectionViewModel : ConnectionViewModel {

		public OfflineConnectionViewModel(IDevicePortViewModel portFrom, IDevicePortViewModel portTo) : base(portFrom, portTo) { }

		/// <summary>
		/// A connection to the offline partner of a port; the partner must be a port of a device.
		/// </summary>
		public OfflineConnectionViewModel(IDevicePortViewModel portFrom, IPortViewModel portTo) : this(portFrom, (IDevicePortViewModel)portTo) { }


		public override bool IsRemovable => true;
		
		public override bool IsVisible => true;

	}

	public class OnlineConnectionViewModel : ConnectionViewModel {
		
		public OnlineConnectionViewModel(IDevicePortViewModel portFrom, IDevicePortViewModel portTo) : base(portFrom, portTo) => portFrom.PropertyChanged += new PropertyChangedEventHandler(OnPortFromPropertyChanged);

		public override bool IsRemovable => false;

		/// <summary>
		/// An online connection is hidden while the source port's online information matches, so it
		/// appears only to show a difference.
		/// </summary>
		public override bool IsVisible => PortFrom.OnlineInfoIsDifferent;

		private void OnPortFromPropertyChanged(object sender, PropertyChangedEventArgs eventArgs) {
			string propertyName = "OnlineInfoIsDifferent";
			if (!(eventArgs.PropertyName == propertyName))
				return;
			// Passes the old and new values of IsVisible; the old value is the negation of the
			// current flag, which holds because this runs only after that flag has changed.
			RaisePropertyChanged("IsVisible", !PortFrom.OnlineInfoIsDifferent, PortFrom.OnlineInfoIsDifferent);
		}
	}
}
