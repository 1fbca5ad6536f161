using System;

namespace BelneVel.Vrp.Repository
{
	/// <summary>
	/// Event arguments naming the device an event of the <see cref="DeviceRepository"/> is about.
	/// </summary>
	public class DeviceEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceEventArgs"/> class.
		/// </summary>
		/// <param name="device">The device the event is about.</param>
		public DeviceEventArgs(DeviceEntry device)
		{
			this.Device = device;
		}

		/// <summary>
		/// Gets the device the event is about.
		/// </summary>
		public DeviceEntry Device { get; private set; }
	}
}
