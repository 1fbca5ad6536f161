/*
 * Delegates for the smart pad error, USB device changing and USB device changed events. Each takes
 * the sender and its own event data type.
 */
namespace BelneVel.Common.ApplicationServices.SmartPadCommunication {
  public delegate void SmartPadErrorEventHandler(object sender, SmartPadErrorEventArgs e);

  public delegate void UsbDeviceChangedEventHandler(object sender, UsbDeviceChangedEventArgs e);

  public delegate void UsbDeviceChangingEventHandler(object sender, UsbDeviceChangingEventArgs e);
}
