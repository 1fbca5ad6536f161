using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.Discovery;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.Online
{
    /// <summary>
    /// Provides the online target devices
    /// </summary>
    public interface IOnlineDevices
    {
        /// <summary>
        /// The <see cref="IDeviceWatcher"/> for all devices.
        /// </summary>
        IDeviceWatcher AllDeviceWatcher { get; }

        /// <summary>
        /// The project the online view is currently attached to.
        /// </summary>
        ProjectDescription CurrentProject { get; }

        /// <summary>
        /// Info remembered locally for a controller. It does not come from a live query.
        /// </summary>
        DeviceInfo GetKnownTargetInfo(IDeviceController device);

        CellDescriptionCollection GetTargetCells();

        /// <returns>the device info associated with the given physical target</returns>
        FullDeviceInfo GetTargetDevice(IDeviceController device);

        DeviceInfoCollection GetTargetDevices();

        /// <summary>
        /// A null cellID is allowed.
        /// </summary>
        DeviceInfoCollection GetTargetDevices([CanBeNull] string cellID);

        /// <summary>
        /// There are two overloads, one for project controllers and one for discovered devices.
        /// </summary>
        bool IsOnline(IDeviceController device);

        bool IsOnline(DeviceInfo device);

        /// <summary>
        /// Returns fresh info for the device. Callers should use the returned object.
        /// </summary>
        DeviceInfo Refresh(DeviceInfo deviceInfo);

        /// <summary>
        /// Updates the device info with the new name and description.
        /// </summary>
        void SetDeviceInfo([NotNull] DeviceInfo target, [NotNull] CellDescription cell);

        /// <summary>
        /// Also sets the device's name and description.
        /// </summary>
        void SetDeviceInfo([NotNull] DeviceInfo target, [NotNull] CellDescription cell, [NotNull] string name,
                           string description);

        /// <summary>
        /// The result tells whether the info was stored.
        /// </summary>
        bool SetKnownTargetInfo([NotNull] IDeviceController device, DeviceInfo info);

        void SetTargetCell(CellDescription newCell);
    }
}
