/*
 * Abstract base for per-device alarm entries: it keeps the device view model it was built for and
 * exposes it read-only, marked as implicitly used, for binding.
 */
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis {

	public abstract class DeviceAlarmViewModel {

		private readonly IDeviceViewModel<IDevicePortViewModel> deviceViewModel;

		protected DeviceAlarmViewModel(IDeviceViewModel<IDevicePortViewModel> deviceViewModel) {
			this.deviceViewModel = deviceViewModel;
		}

		public IDeviceViewModel<IDevicePortViewModel> DeviceViewModel {
			[UsedImplicitly]
			get => deviceViewModel;
		}
		
	}

}
