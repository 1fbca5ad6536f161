/*
 * A device controller that also carries a DeviceInfo. ICellServices.EndGetOnlineControllers
 * returns a list of these, so callers can read device details of controllers found online.
 */
namespace BelneVel.AtomsServices.Interfaces.CellServices
{
    #region using Directives

    using BelneVel.Atoms.Device;

    using BelneVel.Contracts.DeviceInfoService;

    #endregion

    public interface IOnlineDeviceController : IDeviceController
    {
        #region Properties

        /// <summary>
        /// Returns the DeviceInfo of the controller.
        /// </summary>
        DeviceInfo DeviceInfo { get; }

        #endregion
    }
}
