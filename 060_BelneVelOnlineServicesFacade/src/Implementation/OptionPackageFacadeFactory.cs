/*
 * Creates option package facades by passing the given device and credential provider straight to a
 * new OptionPackageFacade.
 */
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade.Contracts;

namespace BelneVel.OnlineServicesFacade.Implementation
{
    public class OptionPackageFacadeFactory : IOptionPackageFacadeFactory
    {
        public IOptionPackageFacade CreateOptionPackageFacade(DeviceInfo deviceInfo, ICredentialProvider credentialProvider)
        {
            return new OptionPackageFacade(deviceInfo, credentialProvider);
        }
    }
}
