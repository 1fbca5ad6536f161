/*
 * Creates a new online-service facade on each call, for archive, deployment, device info, project
 * activation, option package or settings access. Overloads that take device info pass it on
 * together with a credential provider looked up from the component framework. Parameterless
 * overloads create facades with no device and no credentials.
 */
using System;
using Syritia.Components;
using BelneVel.BackupManagerService.Interfaces;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts;
using BelneVel.OnlineServicesFacade;


namespace BelneVel.BackupManagerService.Implementation
{
    public class FacadeFactory : SyritiaComponent, IFacadeFactory
    {
        ICredentialProvider credentialProvider;
        /// <summary>
        /// Resolved on first use and cached. If ComponentFramework is null or has no such service,
        /// null is passed to the facades, and the lookup runs again on the next call because the
        /// field is still null.
        /// </summary>
        ICredentialProvider CredentialProvider => credentialProvider ??
            (credentialProvider = ComponentFramework?.GetService(typeof(ICredentialProvider)) as ICredentialProvider);

        public IArchiveFacade GetArchiveFacade(FullDeviceInfo fullDeviceInfo)
        {
            return new ArchiveFacade(fullDeviceInfo, CredentialProvider);
        }


        public IDeploymentFacade GetDeploymentFacade(DeviceInfo deviceInfo)
        {
            return new DeploymentFacade(deviceInfo, CredentialProvider);
        }

        public IDeploymentFacade GetDeploymentFacade()
        {
            return new DeploymentFacade();
        }


        public IDeviceInfoFacade GetDeviceInfoFacade(DeviceInfo deviceInfo)
        {
            // Both time spans given to the device-info facade are fixed at 10 seconds.
            return new DeviceInfoFacade(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(10), deviceInfo, CredentialProvider);
        }

        public IDeviceInfoFacade GetDeviceInfoFacade()
        {
            return new DeviceInfoFacade();
        }


        public ActivationFacade GetProjectActivationFacade(FullDeviceInfo deviceInfo, ProjectInfo project)
        {
            return new ActivationFacade(project, deviceInfo, CredentialProvider);
        }

        public IOptionPackageFacade GetOptionPackageFacade()
        {
            return new OptionPackageFacade();
        }

        public IOptionPackageFacade GetOptionPackageFacade(DeviceInfo deviceInfo)
        {
            return new OptionPackageFacade(deviceInfo, CredentialProvider);
        }

        public ISettingsFacade GetSettingsFacade(DeviceInfo deviceInfo)
        {
            return new SettingsFacade(deviceInfo, CredentialProvider);
        }


        public ISettingsFacade GetSettingsFacade()
        {
            return new SettingsFacade();
        }
    }
}
