/*
 * Creates device-info and deployment facades for one device, each built from the passed
 * DeviceInfo; the template service disposes each facade after a single use.
 */
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade;
using BelneVel.RuntimeTools.RobotExchange.Interfaces;

namespace BelneVel.RuntimeTools.RobotExchange
{
    public class FacadeFactory : IFacadeFactory
    {
        public IDeviceInfoFacade CreateDeviceInfoFacade(DeviceInfo deviceInfo)
        {
            return new DeviceInfoFacade(deviceInfo);
        }

        public IDeploymentFacade CreateDeploymentFacade(DeviceInfo deviceInfo)
        {
            return new DeploymentFacade(deviceInfo);
        }
    }
}
