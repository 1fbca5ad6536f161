using BelneVel.Controls.TreeList;
using BelneVel.Dtms.Base.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// This interface is for (tree list) view models of our device.
    /// </summary>
    public interface IDeviceViewModel<out T> : ITreeModel, IDeviceViewModelBase, IDisposable where T : IDevicePortViewModel
    {
        /// <summary>
        /// Gets the DTM of the specific device.
        /// </summary>
        INamedDeviceDtm DeviceDtm { get; }

        /// <summary>
        /// Gets a list of all available ports (offline and online).
        /// </summary>
        IPortsCollection<T> AvailablePorts { get; }

        /// <summary>
        /// Gets the online interface of this device.
        /// </summary>
        IDeviceOnlineProxy DeviceOnlineProxy { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is out of sync (should be refreshed).
        /// </summary>
        bool IsOutOfSync { get; }

        /// <summary>
        /// Gets a value indicating whether this device is valid for usage.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Gets a value indicating whether this device is visible (in the UI).
        /// </summary>
        bool IsVisible { get; }

        /// <summary>
        /// Gets the alarms of the device.
        /// </summary>
        /// <value>
        /// The alarms.
        /// </value>
        ICollection<ITopologyAlarm> Alarms { get; }

        /// <summary>
        /// set the station name for device to display
        /// </summary>
        string DisplayStationName { get; set; }

        /// <summary>
        /// Goes offline.
        /// </summary>
        void GoOffline();

        /// <summary>
        /// Goes online with the specified online data.
        /// </summary>
        /// <param name="deviceOnlineProxy">The device online data.</param>
        Task GoOnlineAsync(IDeviceOnlineProxy deviceOnlineProxy);

        /// <summary>
        /// Updates the alarms.
        /// </summary>
        bool AlarmsRefresh();
    }
}
