namespace BelneVel.Common.ApplicationServices.SystemEvents
{
	using System;

	/// <summary>
	/// Event arguments for the DeviceChanged event.
	/// </summary>
	public class DeviceChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceChangedEventArgs"/> class.
		/// </summary>
		/// <param name="deviceState">The device state.</param>
		/// <param name="driveLetter">The drive letter.</param>
		public DeviceChangedEventArgs(DeviceState deviceState, string driveLetter)
		{
			// Both properties have public setters, so a handler can change the values that later
			// handlers see. The drive letter is stored unchecked.
			this.DeviceState = deviceState;
			this.DriveLetter = driveLetter;
		}

		/// <summary>
		/// Gets the device state.
		/// </summary>
		public DeviceState DeviceState { get; set; }

		/// <summary>
		/// Gets the drive letter.
		/// </summary>
		public string DriveLetter { get; set; }
	}
}
