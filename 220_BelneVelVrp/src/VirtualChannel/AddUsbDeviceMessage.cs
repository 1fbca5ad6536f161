using BelneVel.Common.UsbHelper;

namespace BelneVel.Vrp.VirtualChannel
{
	/// <summary>
	/// Tells the controller that a local USB drive is redirected into the session
	/// ("add_usb_device_&lt;drive&gt;_&lt;serial number&gt;").
	/// </summary>
	public class AddUsbDeviceMessage : VirtualChannelMessage
	{
		public AddUsbDeviceMessage(UsbDevice device)
			: base("add_usb_device_" + device.DriveLetter + "_" + device.SerialNumber)
		{
		}
	}
}
