namespace BelneVel.Common.ApplicationServices.SmartPadCommunication
{
	using System;

	/// <summary>
	/// Event args for UsbDeviceChanged event.
	/// </summary>
	public class UsbDeviceChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UsbDeviceChangedEventArgs"/> class.
		/// </summary>
		/// <param name="usbAttached">A value indicating whether the usb stick has been attached.</param>
		/// <param name="usbId">The usb id.</param>
		/// <param name="uncPath">The path at network.</param>
		/// <param name="driveLetter">The drive in the local filesystem. May be null.</param>
		public UsbDeviceChangedEventArgs(bool usbAttached, string usbId, string uncPath, string driveLetter)
		{
			// The values are fixed at construction by the private setters. None of the strings is
			// checked, and the drive letter in particular may be null, so handlers must test it
			// before building a local path.
			this.UsbAttached = usbAttached;
			this.UsbId = usbId;
			this.UncPath = uncPath;
			this.DriveLetter = driveLetter;
		}

		/// <summary>
		/// Gets a value indicating whether the usb device is attached. 
		/// </summary>
		public bool UsbAttached { get; private set; }

		/// <summary>
		/// Gets the usb id.
		/// </summary>
		public string UsbId { get; private set; }

		/// <summary>
		/// Gets the network path related to the usb device.
		/// </summary>
		public string UncPath { get; private set; }

		/// <summary>
		/// Gets the drive in the local filesystem. May be null.
		/// </summary>
		public string DriveLetter { get; private set; }
	}
}
