using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.RuntimeTools.RobotExchange.Interfaces
{
    /// <summary>
    /// Creates the online facades of a controller given by its device info.
    /// </summary>
    public interface IFacadeFactory
    {
        IDeviceInfoFacade CreateDeviceInfoFacade(DeviceInfo deviceInfo);

        IDeploymentFacade CreateDeploymentFacade(DeviceInfo deviceInfo);
    }
}
