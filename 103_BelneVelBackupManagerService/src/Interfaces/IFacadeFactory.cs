/*
 * Creates online-service facades, with most kinds in two overloads: one bound to a given device
 * and one without an argument, which leaves the target to the factory. BackupConfigurationProvider
 * gets its settings and device-info facades through these methods.
 */
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.RestorePoints;
using BelneVel.OnlineServicesFacade;
using BelneVel.Contracts;

namespace BelneVel.BackupManagerService.Interfaces
{
    public interface IFacadeFactory
    {
		IArchiveFacade GetArchiveFacade(FullDeviceInfo fullDeviceInfo);
	    IDeploymentFacade GetDeploymentFacade(DeviceInfo deviceInfo);
		IDeploymentFacade GetDeploymentFacade();
		IDeviceInfoFacade GetDeviceInfoFacade(DeviceInfo deviceInfo);
		IDeviceInfoFacade GetDeviceInfoFacade();
		IOptionPackageFacade GetOptionPackageFacade(DeviceInfo deviceInfo);
		IOptionPackageFacade GetOptionPackageFacade();
	    ActivationFacade GetProjectActivationFacade(FullDeviceInfo deviceInfo, ProjectInfo project);
		ISettingsFacade GetSettingsFacade(DeviceInfo deviceInfo);
		ISettingsFacade GetSettingsFacade();
    }
}
