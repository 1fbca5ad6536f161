/*
 * Raises an event for each USB device change and lists the devices currently held as active.
 */
using System;
using System.Collections.Generic;
using BelneVel.Common.UsbHelper;
using BelneVel.Vrp.Base;

namespace BelneVel.Vrp.Interfaces
{
    public interface IUsbDeviceChangeNotifier
    {
        event EventHandler<UsbDeviceChangeEventArgs> UsbDeviceChanged;

        IEnumerable<UsbDevice> ActiveUsbDevices { get; }
    }
}
