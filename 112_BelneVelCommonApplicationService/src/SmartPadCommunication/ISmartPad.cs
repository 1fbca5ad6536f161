using System;

namespace BelneVel.Common.ApplicationServices.SmartPadCommunication {
  /// <summary>
  /// Application service offering access to SmartPad communication like
  /// USB device switching and display rotation or RDP switching requests.
  /// </summary>
  public interface ISmartPad {
    /// <summary>
    /// These events use delegate types declared alongside, not EventHandler&lt;T&gt;; each still
    /// passes sender and args.
    /// </summary>
    event SmartPadErrorEventHandler Error;
    event UsbDeviceChangedEventHandler UsbDeviceChanged;
    event UsbDeviceChangingEventHandler UsbDeviceChanging;
    ///<summary>
    ///Requests the current status of the USB devices from HIL.
    ///</summary>
    void RequestUsbDeviceData();
    ///<summary>
    ///Requests to rotate the HIL display.
    ///</summary>
    void RotateScreen(Int16 degree);
    /// <summary>
    /// Switches RDP from Smartpad to Simulation PC and vice versa.
    /// </summary>
    void SwitchRdp(String ipAddress);

    /// <summary>
    /// Read-only here; EnableUsbDevices and DisableUsbDevices are the calls that start changes.
    /// </summary>
    Boolean IsAnyUsbDeviceMapped { get; }

    /// <summary>
    /// Starts the enabling process for rdp and usb
    /// </summary>
    void EnableUsbDevices();

    /// <summary>
    /// Starts the disabling process for rdp and usb
    /// </summary>
    void DisableUsbDevices();
  }
}
