namespace BelneVel.Common.ApplicationServices.SmartPadCommunication
{
	using System;

	/// <summary>
	/// Event args for UsbDeviceChanging event.
	/// </summary>
	public class UsbDeviceChangingEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UsbDeviceChangingEventArgs"/> class.
		/// </summary>
		/// <param name="usbAttached">A value indicating whether the usb stick has been attached.</param>
		/// <param name="usbId">The usb id.</param>
		/// <param name="uncPath">The path at network.</param>
		public UsbDeviceChangingEventArgs(bool usbAttached, string usbId, string uncPath)
		{
			// The values are fixed once set, since the setters are private. Unlike the changed
			// event, no drive letter is carried, and none of the strings is checked for null or
			// empty.
			this.UsbAttached = usbAttached;
			this.UsbId = usbId;
			this.UncPath = uncPath;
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
	}
}
