/*
 * Hooks the window's Win32 message loop to watch for device-change messages and forwards each one
 * raw through WndProc. Device arrivals and removals also become per-device UsbDeviceChanged
 * events. It keeps a snapshot of the USB devices for local drives, taken when content first
 * renders, and diffs each new scan against it with UsbDeviceComparer to find added and removed
 * devices. The hook is installed in OnContentRendered and its source is disposed in OnClosed,
 * while OnClosing clears the snapshot.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;
using BelneVel.Common.UsbHelper;
using BelneVel.Vrp.Base;
using BelneVel.Vrp.Controls;
using BelneVel.Vrp.Interfaces;


namespace BelneVel.Vrp.MainWindow
{
    public class WindowsMessageMonitoringWindow : MetroWindow,
                                                  IUsbDeviceChangeNotifier, IWndProcNotifier
    {
        #region Private members

        private readonly UsbDeviceComparer usbDeviceComparer;
        private HwndSource source;
        /// <summary>
        /// Last device scan; null before the first scan, if a scan returned null, and once closing
        /// begins.
        /// </summary>
        private System.Collections.Generic.IEnumerable<UsbDevice> activeUsbDevices;

        #endregion


        #region Constructor

        public WindowsMessageMonitoringWindow()
        {
            usbDeviceComparer = new UsbDeviceComparer();
        }   // ctor

        #endregion


        #region IWndProcNotifier implementation

        public event System.EventHandler<WndProcEventArgs> WndProc;

        #endregion


        #region IUsbDeviceChangeNotifier implementation

        public event System.EventHandler<UsbDeviceChangeEventArgs> UsbDeviceChanged;

        public System.Collections.Generic.IEnumerable<UsbDevice> ActiveUsbDevices => activeUsbDevices;

        #endregion


        #region Event handlers

        private IntPtr WndProcHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int DeviceChange = 537;       // Windows system message
            const int DeviceArrival = 32768;
            const int DeviceRemoveComplete = 32772;

            // Other messages are returned unhandled.
            if (msg != DeviceChange)
                return IntPtr.Zero;

            // WndProc subscribers get every device-change message, whatever its wParam subtype.
            OnWndProc(msg, wParam, lParam);     // informs the changed device to subscribers

            switch ((int)wParam)
            {
                case DeviceArrival:
                case DeviceRemoveComplete:
                {
                    OnUsbDeviceChanged();
                    break;
                }
            }

            // Every device-change message is marked handled, including subtypes that trigger no
            // scan.
            handled = true;

            return IntPtr.Zero;
        }

        private void OnUsbDeviceChanged()
        {
            // Check if anyone cares
            if (UsbDeviceChanged == null)
                return;

            // Check if anything really changed
            var usbDevices = UsbHelper.GetAllUsbDevicesForLocalDrives();

            // To be defensive, do nothing when not seeing any usb. It can happen scanning
            // fails.
            if (usbDevices == null)
                return;

            // Without an earlier snapshot there is nothing to compare against, so only take one.
            if (activeUsbDevices == null)
            {
                activeUsbDevices = usbDevices;
                return;
            }

            // SequenceEqual is order-sensitive, so the same devices in another order pass this
            // check; the Except calls below then find nothing and only the snapshot is replaced.
            if (usbDevices.SequenceEqual(activeUsbDevices, usbDeviceComparer))
                return;

            // Example: old {A, B} and new {B, C} raise Add for C here and Remove for A below.
            var addedDevices = usbDevices.Except(activeUsbDevices, usbDeviceComparer);

            foreach (var addedDevice in addedDevices)
            {
                UsbDeviceChanged(this,
                    new UsbDeviceChangeEventArgs(addedDevice, UsbDeviceChangeEventArgs.DeviceChangeType.Add));
            }

            var removedDevices = activeUsbDevices.Except(usbDevices, usbDeviceComparer);

            foreach (var removedDevice in removedDevices)
            {
                UsbDeviceChanged(this,
                    new UsbDeviceChangeEventArgs(removedDevice, UsbDeviceChangeEventArgs.DeviceChangeType.Remove));
            }

            activeUsbDevices = usbDevices;
        }   // OnUsbDeviceChanged

        private void OnWndProc(int msg, IntPtr wParam, IntPtr lParam)
        {
            if (WndProc != null)
                WndProc(this, new WndProcEventArgs(msg, wParam, lParam));
        }   // OnWndProc

        #endregion


        #region Overrides

        protected override void OnContentRendered(System.EventArgs e)
        {
            base.OnContentRendered(e);

            // Add a hook to look at windows messages.
            source = PresentationSource.FromVisual(this) as HwndSource;
            // Without an HwndSource no hook is installed, so neither event is ever raised.
            source?.AddHook(WndProcHook);

            // Get the intial list
            activeUsbDevices = UsbHelper.GetAllUsbDevicesForLocalDrives();
        }   // OnContentRendered

        /// <summary>
        /// With the snapshot cleared, a device change during shutdown only takes a new snapshot
        /// instead of raising events.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Indicate that we are terminating.
            activeUsbDevices = null;

            base.OnClosing(e);
        }   // OnClosing

        protected override void OnClosed(System.EventArgs e)
        {
            base.OnClosed(e);

            source?.Dispose();
        }   // OnClosed

        #endregion
    }
}
