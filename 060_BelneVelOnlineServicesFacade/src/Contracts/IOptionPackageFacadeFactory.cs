/*
 * Declares a factory that builds an option package facade from device information and credentials.
 */
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.OnlineServicesFacade.Contracts
{
  public interface IOptionPackageFacadeFactory
  {
    IOptionPackageFacade CreateOptionPackageFacade(DeviceInfo deviceInfo, ICredentialProvider credentialProvider);
  }
}
