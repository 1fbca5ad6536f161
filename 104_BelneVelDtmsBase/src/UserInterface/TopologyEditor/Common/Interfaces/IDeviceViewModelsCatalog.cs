using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// Represents the view model for all devices of a certain field bus.
    /// </summary>
    public interface IDeviceViewModelsCatalog : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Raised after a device has been added to the catalog.
        /// </summary>
        event EventHandler<IDeviceViewModel<IDevicePortViewModel>> DeviceAdded;

        /// <summary>
        /// Raised after a device's ports have been changed
        /// </summary>
        event EventHandler<IDeviceViewModel<IDevicePortViewModel>> DevicePortsChanged;

        /// <summary>
        /// Raised after a device has been removed from the catalog.
        /// </summary>
        event EventHandler<IDeviceViewModel<IDevicePortViewModel>> DeviceRemoved;

        /// <summary>
        /// Gets all available ports.
        /// </summary>
        /// <value>
        /// All available ports.
        /// </value>
        IEnumerable<IDevicePortViewModel> AllAvailableDevicePorts { get; }

        /// <summary>
        /// Gets all available devices.
        /// </summary>
        /// <value>
        /// All available devices.
        /// </value>
        IEnumerable<IDeviceViewModel<IDevicePortViewModel>> AllAvailableDevices { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is valid for usage.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Gets a value indicating whether the value is modified.
        /// </summary>
        bool Modified { get; }

        /// <summary>
        /// Gets the offline devices.
        /// </summary>
        IList<IDeviceViewModel<IDevicePortViewModel>> OfflineDevices { get; }

        /// <summary>
        /// Gets the online devices.
        /// </summary>
        IList<IDeviceViewModel<IDevicePortViewModel>> OnlineDevices { get; }

        /// <summary>
        /// Gets all available visible ports (for editing) based on the communication state.
        /// </summary>
        /// <value>
        /// All available visible ports.
        /// </value>
        IEnumerable<IDevicePortViewModel> VisibleDevicePorts { get; }

        /// <summary>
        /// Gets all available visible devices (for editing) based on the communication state.
        /// </summary>
        /// <value>
        /// All available visible devices.
        /// </value>
        IEnumerable<IDeviceViewModel<IDevicePortViewModel>> VisibleDevices { get; }

        /// <summary>
        /// Creates the view model for a virtual device.
        /// </summary>
        VirtualDeviceViewModel CreateVirtualDevice(ITopologyNameOfStation stationName);
        
        /// <summary>
        /// Creates virtual device view model with default values.
        /// StationName is set to 'device (x)' where x is the amount of virtual devices + 1.
        /// </summary>
        /// <returns>default Virtual Device model</returns>
        VirtualDeviceViewModel CreateVirtualDevice();

        /// <summary>
        /// Gets the device view model with the specified name.
        /// </summary>
        /// <param name="stationName">Name of the station.</param>
        /// <remarks>
        /// If no devices with the given name exists <see langword="null"/> will be returned.
        /// </remarks>
        T GetDevice<T>(ITopologyNameOfStation stationName) where T : IDeviceViewModelBase;

        /// <summary>
        /// Gets the device view model with the name.
        /// </summary>
        /// <param name="stationName">Name of the station.</param>
        /// <remarks>
        /// If no devices with the given name exists <see langword="null"/> will be returned.
        /// </remarks>
        IDeviceViewModel<IDevicePortViewModel> GetDevice(ITopologyNameOfStation stationName);

        /// <summary>
        /// Removes the configured device.
        /// </summary>
        /// <param name="device">The device.</param>
        void RemoveConfiguredDevice(IDeviceViewModel<IDevicePortViewModel> device);

        /// <summary>
        /// Removes the virtual device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <exception cref="System.InvalidOperationException">thrown if device is not found or not instance of VirtualDeviceViewModel</exception>
        void RemoveVirtualDevice(IDeviceViewModel<IDevicePortViewModel> device);

        /// <summary>
        /// Initializes the visible devices.
        /// These are the devices currently flagged as visible.
        /// </summary>
        void InitializeVisibleDevices();

        /// <summary>
        /// Creates the view and view model for a DTM device and adds it to the correct collection (online/offline devices).
        /// </summary>
        /// <param name="deviceDtm">The device DTM.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="deviceDtm"/> has to be provided.</exception>
        /// <exception cref="InvalidOperationException">No supported device class found</exception>
        void AddDtmDevice(INamedDeviceDtm deviceDtm);

        /// <summary>
        /// Removes the DTM device.
        /// </summary>
        /// <param name="systemTag">The system tag of the devices DTM.</param>
        void RemoveDtmDevice(string systemTag);

        /// <summary>
        /// Clears all devices.
        /// </summary>
        void ClearAllDevices();
    }
}
