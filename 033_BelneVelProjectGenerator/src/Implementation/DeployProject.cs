/*
 * Deploys a generated project to a controller. The constructor registers the service provider with
 * ProjectAccess and resolves services from it. GetTargetDeviceInfo queries the device at a given
 * address, and Deploy looks up the project's deployment package and uploads it to that device.
 */
namespace BelneVel.ProjectGenerator.Implementation
{
    using System;


    using BelneVel.Atoms;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.Contracts;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.DeploymentPackage;
    using BelneVel.OnlineServicesFacade;
    using BelneVel.ProjectGenerator.Action;
    using BelneVel.ProjectGenerator.Mappings;
    using BelneVel.AtomsServices.Interfaces;

    public class DeployProject
    {
        private readonly IGeneratorEnvironment environment;
        private IAtomsServices atomsServices;
        private ICommandProvider commandProvider;

        public DeployProject(IServiceProvider serviceProvider)
        {
            // Must run before Deploy uses ProjectAccess.Instance, which depends on this provider.
            ProjectAccess.SetServiceProvider(serviceProvider);
            // The as casts leave a field null when a service is missing or of another type.
            this.atomsServices = serviceProvider.GetService(typeof(IAtomsServices)) as IAtomsServices;
            this.commandProvider = serviceProvider.GetService(typeof(ICommandProvider)) as ICommandProvider;
            this.environment = serviceProvider.GetService(typeof(IGeneratorEnvironment)) as IGeneratorEnvironment;
        }

        /// <summary>
        /// Get the device info to a device defined by it's target IP
        /// </summary>
        /// <param name="targetIP">The target ip address of the device we want to get the info from</param>
        /// <returns>The device info of the target device</returns>
        public static FullDeviceInfo GetTargetDeviceInfo(string targetIP)
        {
            DeviceInfo device = new DeviceInfo();
            device.BaseAddress = targetIP;
            // The facade is disposed as soon as the query returns or throws.
            using (DeviceInfoFacade deviceFacade = new DeviceInfoFacade(device))
            {
                return deviceFacade.GetDeviceInfo();
            }
        }

        public void Deploy(string projectPath, FullDeviceInfo deviceInfo)
        {
            var projectInfo = ProjectAccess.Instance.GetProjectInfo(projectPath);

            var packageInfos = ProjectAccess.Instance.GetPackages(projectInfo);

            // Exactly one package is required; none or several both raise
            // DeploymentPackageNotFound, carrying the project info text.
            if (packageInfos.Length != 1)
            {
                throw MessageHelper.CreateException(
                    ExceptionSource.AtomModel, 
                    ProjectGeneratorErrorCode.DeploymentPackageNotFound,
                    new[] { projectInfo.ToString() }); 
            }

            using (DeploymentFacade fileFacade = new DeploymentFacade(deviceInfo))
            {
                // The success message with code 600 is logged only when the upload returns without
                // throwing.
                fileFacade.UploadPackage(packageInfos[0]);
                
                LogHelper.WriteInfo("Project '{0}' successfully deployed project to {1}!", 600, new object[] { projectInfo, deviceInfo });
            }
        }


    }
}
