/*
 * Wraps one controller's device info as a tree item under a cell. Its Key and Id are both the
 * device Id, so the keyed collections and saved check states can find it. The constructor stores a
 * clone, while Update swaps in the given object, and only for the same Id. Every new info resets
 * State: Error when there is no serial number, otherwise Online. Offline is set only from outside,
 * through SetState.
 */
using System;

using BelneVel.AtomsServices.Interfaces.OnlineCellsTree;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.ViewModel;

namespace BelneVel.KrcOnline.CellsTree.ViewModel
{
	public class FullDeviceInfoViewModel : TreeViewItemViewModel, IControllerTreeItem
	{
		public enum OnlineState
		{
			None,
			Online,
			Offline,
			Error
		}

		private FullDeviceInfo deviceInfo;

		public FullDeviceInfoViewModel(FullDeviceInfo deviceInfo, CellInfoViewModel parent, CellsTreeViewModel tree)
			: base(parent, tree)
		{
			this.deviceInfo = (FullDeviceInfo) deviceInfo.Clone();
			InitializeState();
		}

		public FullDeviceInfo DeviceInfo
		{
			get { return deviceInfo; }
		}

		public override bool IsVisible
		{
			get
			{
				if (base.IsVisible)
				{
					return true;
				}
				// When the base filter does not match, a device whose base address contains the
				// filter text is still shown.
				if (DeviceInfo != null && DeviceInfo.BaseAddress != null)
				{
					return DeviceInfo.BaseAddress.Contains(FilterText);
				}
				return false;
			}
		}

		public override string Key
		{
			get { return deviceInfo.Id; }
		}

		public override string Id
		{
			get { return deviceInfo.Id; }
		}

		public override string Name
		{
			get { return DeviceInfo.Name + " " + DeviceInfo.HostName; }
			// Assignments are ignored; the name always comes from the device info.
			protected set { }
		}

		public OnlineState State { get; private set; }

		public void Update(FullDeviceInfo newDeviceInfo)
		{
			// A different Id would break the Key under which the parent's collection holds this
			// item.
			if(deviceInfo.Id != newDeviceInfo.Id)
				throw new ArgumentException("Id invalid! Only an update of the current DeviceInfo is allowed!", "newDeviceInfo");
			deviceInfo = newDeviceInfo;
			InitializeState();
			OnPropertyChanged("Name");
		}

		internal void SetState(OnlineState state)
		{
			// No PropertyChanged is raised when the state stays the same.
			if (State == state)
			{
				return;
			}
			State = state;
			OnPropertyChanged("State");
		}

		/// <summary>
		/// Initializes the state by setting it to OnlineState.Online
		/// In future versions the state can detect if the KRC is offline, under safety stop or in emergency stop (PSG-8640)
		/// </summary>
		private void InitializeState()
		{
			if (deviceInfo.Serialnumber == null)
			{
				SetState(OnlineState.Error);
				return;
			}
			SetState(OnlineState.Online);
		}
	}
}
