using System.Collections.ObjectModel;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// The <see cref="IProjectOptionSetupFacade" /> controls the Option installation. An option is an installable unit known from
    /// the option repository, that extends the functionality or interfaces. Not to be confused with an "Option Package" -
    /// option packages are the physical containers for the installable options.
    /// <para>
    ///  <remarks>
    ///  There are two levels where option packages may be installed:
    ///  <list type="bullet">
    ///  <item>Build in - for permanently installed options, that shall always be present, such as TeachPendant, Upi etc.</item>
    ///  <item>Installed -on demand options, such as UserTech</item>
    ///  </list>
    /// </remarks>
    ///</para>
    /// </summary>
    public interface IProjectOptionSetupFacade
    {
        /// <summary>
        /// Setup the options required by a project in the most convenient way possible.
        /// <para>
        /// After this call, the project is ready for use and will
        /// touch as little of the target system as possible.
        /// </para>
        /// </summary>
        /// <param name="projectInfo">The project.</param>
        /// <param name="fullDeviceInfo">The device object</param>
        /// <param name="generateNotActivatedPackage">Indicates whether an 'not activated' package has to be generated.</param>
        /// <param name="projectPartOptionInstallationInfos"> The installation info instances of the project options .</param>
        /// <returns>
        /// The project options and their option file names.
        /// </returns>
        ProjectActivationResult ActivateProject(
            ProjectInfo projectInfo,
            FullDeviceInfo fullDeviceInfo,
            bool generateNotActivatedPackage,
            ReadOnlyCollection<OptionInstallationInfo> projectPartOptionInstallationInfos = null);
    }
}
