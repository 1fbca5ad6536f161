namespace BelneVel.Contracts.Discovery
{
  using System;
  using System.Collections.ObjectModel;
  using System.Collections.Generic;

  using DeviceInfoService;


  /// <summary>
  /// Interface for the device watcher class.
  /// </summary>
  /// <remarks>
  /// The implementing class monitors a list of devices (IP addresses).
  /// If there is a change in the visibility of the devices the monitor raises events.
  /// </remarks>
  public interface IDeviceWatcher
  {
    /// <summary>
    /// Raised with updates on change or visibility of online devices.
    /// </summary>
    event EventHandler<DevicesChangedEventArgs> DevicesChangedEvent;

    /// <summary>
    /// Gets a filter object for used when probing or refreshing devices.
    /// </summary>
    DeviceFilter Filter { get; }

    /// <summary>
    /// Gets whether a probe is currently in progress.
    /// If it is in progress call to Probe without having the current probe finished.
    /// </summary>
    bool IsProbing { get; }

    /// <summary>
    /// Gets/sets the waiting duration in milliseconds used for a probe.
    /// </summary>
    int ProbeDuration { get; set; }

    /// <summary>
    /// Adds an address to the list of addresses to monitor.
    /// </summary>
    /// <param name="ipAddress">The address to add to the monitor list.</param>
    void AddMonitoringAddress(string ipAddress);

    /// <summary>
    /// Adds an address to the list of addresses to monitor and optionally gets device info from the device.
    /// </summary>
    /// <param name="ipAddress">The address to add to the monitor list.</param>
    /// <param name="getDeviceInformation">True to get <see cref="DeviceInfo"/> from the device using service call.</param>
    bool AddMonitoringAddress(string ipAddress, bool getDeviceInformation);

    /// <summary>
    /// Adds an address to the list of addresses to monitor.
    /// </summary>
    /// <param name="ipAddress">The address to add to the monitor list.</param>
    bool AddMonitoringAddress(FullDeviceInfo ipAddress);

    /// <summary>
    /// Gets whether the list of monitored devices contains the specified device.
    /// </summary>
    /// <param name="device">The device entery to test.</param>
    /// <returns>True if the device specified is contained in the list of monitored devices, otherwise false.</returns>
    bool Contains(DeviceInfo device);

    /// <summary>
    /// Gets whether the list of monitored devices contains the specified key/id.
    /// </summary>
    /// <param name="id">The key/id of interest.</param>
    /// <returns>True if the device specified is contained in the list of monitored devices, otherwise false.</returns>
    bool Contains(string id);

    /// <summary>
    /// Gets a list of all devices in the monitor list.
    /// </summary>
    /// <returns>List of all devices in the monitor list.</returns>
    ReadOnlyCollection<FullDeviceInfo> GetAllDevices();

    /// <summary>
    /// Gets the device entry for the specified key/id.
    /// </summary>
    /// <param name="id">The key/id of interest.</param>
    /// <returns>Returns the device info from the monitor list or null if the key/id is not in the monitor list.</returns>
    FullDeviceInfo GetDevice(string id);

    /// <summary>
    /// Gets a list of devices from the monitor list filtered by the filter specified.
    /// </summary>
    /// <param name="filter">The devices filter. Use this filter: <see cref="DeviceFilter.ControllerType38SI"/>
    ///   if you are only interested in 8.3 KRCs.</param>
    /// <returns>Returns the online devices list filtered by the filter specified.</returns>
    /// <remarks>The monitor fetches device information from each device's point of interest.
    ///   If the device has become offline the monitor attempt a refresh to gather the device information
    ///   again. The devices may not be there upon return.</remarks>
    ReadOnlyCollection<FullDeviceInfo> GetDevices(DeviceFilter filter);

    /// <summary>
    /// Gets a list of devices from the monitor list filtered by the filter specified.
    /// </summary>
    /// <param name="filter">The devices filter. Use this filter: <see cref="DeviceFilter.ControllerType38SI"/>
    /// if you are only interested in 8.3 KRCs.</param>
    /// <param name="onlyOnline">Should only online devices be returned.</param>
    /// <returns>Returns the online devices list filtered by the filter specified.</returns>
    /// <remarks>The monitor fetches device information from each device's point of interest.
    ///   If the device has become offline the monitor attempt a refresh to gather the device information
    ///   again. The devices may not be there upon return.</remarks>
    ReadOnlyCollection<FullDeviceInfo> GetDevices(DeviceFilter filter, bool onlyOnline);

    /// <summary>
    /// Gets the list of online devices, using the current filter, from the current
    /// stack of known devices.
    /// </summary>
    /// <returns>Returns the list of online devices from the known devices using the current filter.</returns>
    /// <remarks>Most implementing class startup mechanisms are set to discover all existing devices.
    /// Therefore this method returns the list of known online devices,
    /// depending on the filter currently set.</remarks>
    ReadOnlyCollection<FullDeviceInfo> GetOnlineDevices();

    /// <summary>
    /// Gets whether the device specified is actually online.
    /// </summary>
    /// <param name="device">The device for which the online status is asked.</param>
    /// <returns>Returns whether the device specified is actually visible on the network.</returns>
    /// <remarks>This does not test the device if its device information is invalid.
    ///   In such a case call <see cref="Refresh"/> first.</remarks>
    bool IsOnline(DeviceInfo device);

    /// <summary>
    /// Runs the periodic watch task to check for an updated list of devices.
    /// </summary>
    /// <remarks>
    /// When a probe is in progress, this call is ignored.
    /// </remarks>
    void Probe();

    /// <summary>
    /// Refreshes the device specified by testing if it is still online and by get the current device info in that case.
    /// </summary>
    /// <param name="deviceInfo">The device for which to refresh the device information.</param>
    /// <returns>Returns a new device info for the device specified if the device is still online,
    /// otherwise null.</returns>
    DeviceInfo Refresh(DeviceInfo deviceInfo);

    /// <summary>
    /// Removes the address from the list of monitored devices.
    /// </summary>
    /// <param name="ipAddress">The address to remove.</param>
    void RemoveMonitoringAddress(string ipAddress);

    /// <summary>
    /// Clears the current list of monitored addresses.
    /// </summary>
    void Reset();

    /// <summary>
    /// Sets the device info in the monitored list based on inetAddress
    /// </summary>
    void SetDeviceInfo(FullDeviceInfo device);

    /// <summary>
    /// Tests all of the monitored devices if they are online.
    /// </summary>
    bool TestOnline(IEnumerable<FullDeviceInfo> devices);
  }
}
