using System;
using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet.UserInterface.Diagnostics
{
    /// <summary>
    /// Setting SignalsToMonitor raises SignalsChanged, so listeners can start or stop reading
    /// values.
    /// </summary>
    public interface IDeviceSignalProvider
    {
        /// <summary>
        /// All signal groups of this device
        /// </summary>
        IEnumerable<IDeviceSignalGroup> SignalGroups { get; }

        /// <summary>
        /// Signals that should be monitored. Use EventHandler to get notified about changes.
        /// </summary>
        IEnumerable<IDeviceSignal> SignalsToMonitor { get; set; }

        /// <summary>
        /// Notification of changes in the SignalsToMonitor collection.
        /// </summary>
        event EventHandler<DeviceSignalsChangedEventArgs> SignalsChanged;
    }
}
