using System.Collections.Generic;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.OptionHandling.DependencyNode.Interfaces
{
    /// <summary>
    /// Interface for classes matching <see cref="DependencyFileInfo"/>.
    /// </summary>
    public interface IDependencyFileInformationMatcher
    {
        /// <summary>
        /// Finds all matching dependencies for the given <see cref="DependencyFileInfo"/>s on a compatible device controller.
        /// </summary>
        /// <remarks>Only the newest dependency node in the file info is relevant for matches. So the one with the highest controller version and the greatest option version</remarks>
        /// <param name="dependencyFileInfos">The file info dependencies to match.</param>
        /// <param name="firmwareVersion">The firmware version of the device controller to match.</param>
        /// <param name="controllerType">The controller type of the device controller to match.</param>
        /// <param name="deviceControllerOptions">The installed device controller options.</param>
        /// <returns>The best matching <see cref="DependencyFileInfo"/>.</returns>
        IEnumerable<DependencyFileInfo> GetMatchingDependencyFileInformations(
            ICollection<DependencyFileInfo> dependencyFileInfos, string firmwareVersion, ControllerType controllerType,
            ICollection<IOptionDescription> deviceControllerOptions = null);

        /// <summary>
        /// Finds all matching dependencies for the given <see cref="DependencyFileInfoContainer{T}"/>s on a compatible device controller.
        /// </summary>
        /// <param name="extendedFileInfoContainers">The file info container dependencies to match.</param>
        /// <param name="firmwareVersion">The firmware version of the device controller to match.</param>
        /// <param name="controllerType">The controller type of the device controller to match.</param>
        /// <param name="deviceControllerOptions">The installed device controller options.</param>
        /// <typeparam name="T">The type of the reference object.</typeparam>
        /// <returns>The matching file info containers.</returns>
        IEnumerable<DependencyFileInfoContainer<T>> GetMatchingDependencyFileInformations<T>(
            ICollection<DependencyFileInfoContainer<T>> extendedFileInfoContainers,
            string firmwareVersion, ControllerType controllerType,
            ICollection<IOptionDescription> deviceControllerOptions = null);

        /// <summary>
        /// Finds the best matching <see cref="DependencyFileInfo"/>.
        /// </summary>
        /// <remarks>Only the newest dependency node in the file info is relevant for matches. So the one with the highest controller version and the greatest option version</remarks>
        /// <remarks>A knowledge base of the available controller versions and options (on the device controller) is taken into account to determine the best match.</remarks>
        /// <example>
        /// If there would be two versions of B700 file, one for version 8.2.X and one for 8.3.X, and our device controller's version would be 8.3.1, then the file for 8.3.X would be picked, even if no such version exists on the device controller.
        /// However, if our dc would have a version of 8.1.0, then the 8.2.X file would be picked.
        /// This can also be done for inter-option dependencies, in case a certain option depends on another one which has a new version requiring a new dependency file.
        /// </example>
        /// <param name="dependencyFileInfos">The file info dependencies to match.</param>
        /// <param name="firmwareVersion">The firmware version of the device controller to match.</param>
        /// <param name="controllerType">The controller type of the device controller to match.</param>
        /// <param name="deviceControllerOptions">The installed device controller options.</param>
        /// <returns>The best matching <see cref="DependencyFileInfo"/>.</returns>
        IEnumerable<DependencyFileInfo> GetBestMatchDependencyFileInformations(
            ICollection<DependencyFileInfo> dependencyFileInfos, string firmwareVersion, ControllerType controllerType,
            ICollection<IOptionDescription> deviceControllerOptions = null);

        /// <summary>
        /// Finds the best matching dependencies for the given <see cref="DependencyFileInfoContainer{T}"/>s on a compatible device controller.
        /// </summary>
        /// <remarks>A knowledge base of the available controller versions and options (on the device controller) is taken into account to determine the best match.
        ///  Example: If there would be two versions of B700 file, one for version 8.2.X and one for 8.3.X, and our device controller's version would be 8.3.1,
        ///  then the file for 8.3.X would be picked, even if no such version exists on the device controller.
        ///  However, if our dc would have a version of 8.1.0, then the 8.2.X file would be picked.
        /// This can also be done for inter-option dependencies, in case a certain option depends on another one which has a new version requiring a new dependency file.
        /// </remarks> 
        /// <param name="dependencyFileInfos">The file info container dependencies to match.</param>
        /// <param name="firmwareVersion">The firmware version of the device controller to match.</param>
        /// <param name="controllerType">The controller type of the device controller to match.</param>
        /// <param name="deviceControllerOptions">The installed device controller options.</param>
        /// <typeparam name="T">The type of the reference object.</typeparam>
        /// <returns>The best matching file info containers.</returns>
        IEnumerable<DependencyFileInfoContainer<T>> GetBestMatchDependencyFileInformations<T>(
            ICollection<DependencyFileInfoContainer<T>> dependencyFileInfos, string firmwareVersion,
            ControllerType controllerType,
            ICollection<IOptionDescription> deviceControllerOptions = null);
    }
}
