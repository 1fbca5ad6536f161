using BelneVel.Contracts;
using BelneVel.Contracts.Deployment;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Atoms.Device;


namespace BelneVel.DeploymentPackage
{
    /// <summary>
    /// Produces builders for a project and target device. Dispose each returned builder.
    /// </summary>
    public interface IProjectPackageBuilderFactory
    {

        /// <summary>
        /// Gets the project package builder instance.
        /// </summary>
        /// <param name="project">The project to package.</param>
        /// <param name="targetDevice">The device to package for.</param>
        /// <returns></returns>
        IProjectPackageBuilder GetProjectPackageBuilder(ProjectInfo project, DeviceInfo targetDevice);

        /// <summary>
        /// Gets the project package builder instance.
        /// </summary>
        /// <param name="project">The project to package.</param>
        /// <param name="targetDevice">The device to package for.</param>
        /// <param name="packageDirectory">The directory to hold created package.</param>
        /// <returns></returns>
        IProjectPackageBuilder GetProjectPackageBuilder(ProjectInfo project, DeviceInfo targetDevice, string packageDirectory);

    }
}
