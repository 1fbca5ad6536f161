using System.ComponentModel;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// Common base of all device view models.
    /// </summary>
    public interface IDeviceViewModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets a value indicating whether this device is always available.
        /// </summary>
        bool IsAlwaysAvailable { get; }

        /// <summary>
        /// Gets a value indicating whether this device is online.
        /// </summary>
        bool IsOnline { get; }

        /// <summary>
        /// Gets the station name of the device.
        /// </summary>
        ITopologyNameOfStation StationName { get; }

        /// <summary>
        /// Gets the system tag of the device.
        /// </summary>
        string SystemTag { get; }

        /// <summary>
        /// Determines whether the given device can be connected to this device.
        /// </summary>
        /// <param name="deviceToConnect">The device to connect.</param>
        bool CanConnect(IDeviceViewModelBase deviceToConnect);

        /// <summary>
        /// Determines whether the given device can be connected to this device.
        /// </summary>
        /// <param name="deviceToConnect">The device to connect.</param>
        /// <param name="forceToConnect">Whether the connection is forced.</param>
        bool CanConnect(IDeviceViewModelBase deviceToConnect, bool forceToConnect);
    }
}
