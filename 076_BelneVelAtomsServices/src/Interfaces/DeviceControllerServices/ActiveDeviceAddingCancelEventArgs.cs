using System.ComponentModel;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.DeviceControllerServices
{
	/// <summary>
	/// Event args for cancelling the addition of an <see cref="IActiveDevice"/>.
	/// </summary>
	public class ActiveDeviceAddingCancelEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Creates a new <see cref="ActiveDeviceAddingCancelEventArgs"/>.
		/// </summary>
		/// <param name="deviceController">device controller.</param>
		/// <param name="activeDevice">active device.</param>
		public ActiveDeviceAddingCancelEventArgs(IDeviceController deviceController, IActiveDevice activeDevice)
		{
			// Handlers can set Cancel, inherited from CancelEventArgs, to stop the device from
			// being added.
			DeviceController = deviceController;
			ActiveDevice = activeDevice;
		}

		/// <summary>
		/// Gets the active device.
		/// </summary>
		public IActiveDevice ActiveDevice { get; private set; }

		/// <summary>
		/// Gets the device controller.
		/// </summary>
		public IDeviceController DeviceController { get; private set; }
	}
}
