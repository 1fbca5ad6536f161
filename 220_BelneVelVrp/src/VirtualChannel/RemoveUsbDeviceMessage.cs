using BelneVel.Common.UsbHelper;

namespace BelneVel.Vrp.VirtualChannel
{
	/// <summary>
	/// Tells the controller that a redirected local USB drive is gone
	/// ("remove_usb_device_&lt;drive&gt;_&lt;serial number&gt;").
	/// </summary>
	public class RemoveUsbDeviceMessage : VirtualChannelMessage
	{
		public RemoveUsbDeviceMessage(UsbDevice device)
			: base("remove_usb_device_" + device.DriveLetter + "_" + device.SerialNumber)
		{
		}
	}
}
