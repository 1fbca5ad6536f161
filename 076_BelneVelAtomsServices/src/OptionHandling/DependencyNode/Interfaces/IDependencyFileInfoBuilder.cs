using System.Collections.Generic;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.Contracts.DeviceInfo;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.OptionHandling.DependencyNode.Interfaces
{
    /// <summary>
    /// Interface to build <see cref="DependencyFileInfo"/>s.
    /// </summary>
    public interface IDependencyFileInfoBuilder
    {
        /// <summary>
        /// Builds a <see cref="DependencyFileInfo"/> from a given xml file path.
        /// </summary>
        /// <param name="filePath">The file to proecess.</param>
        /// <returns>The newly created file info object.</returns>
        DependencyFileInfo BuildDependencyFileInfoFromFilePath([NotNull] string filePath);

        /// <summary>
        /// Builds a <see cref="DependencyFileInfo"/> from a given array of xml file paths.
        /// </summary>
        /// <param name="filePaths">The file paths to proecess.</param>
        /// <returns>The newly created file info objects.</returns>
        IEnumerable<DependencyFileInfo> BuildDependencyFileInfoFromFilePaths([NotNull] IEnumerable<string> filePaths);

        /// <summary>
        /// Builds a collection of <see cref="DependencyFileInfo"/>s from a given array of file paths and corresponding reference objects.
        /// </summary>
        /// <typeparam name="T">The type of the reference object. This is needed to map dependencies to the right data type.</typeparam>
        /// <param name="referenceObjects">The reference objects. E.g. Controllers.</param>
        /// <param name="filePaths">The xml file paths to proecess.</param>
        /// <returns>The newly created file info objects.</returns>
        IEnumerable<DependencyFileInfoContainer<T>> BuildDependencyFileInfoContainersFromReferenceObjectsAndFilePaths<T>(
            [NotNull] IEnumerable<T> referenceObjects,
            [NotNull] IEnumerable<string> filePaths);

        /// <summary>
        /// Builds a <see cref="DependencyFileInfoContainer{T}"/> from a given controller and dependingOption.
        /// </summary>
        /// <typeparam name="T">The type of the reference object. This is needed to map dependencies to the right data type.</typeparam>
        /// <param name="dependingOption">The parent option needs to be assigned to one of the values in <see cref="WellKnownOptionPackages"/>.</param>
        /// <param name="referenceObject">The reference object to associate with the information file.</param>
        /// <param name="controllerType">The controller type to sort the files in the filesystem.</param>
        /// <param name="controllerVersion">The controller version to sort the files in the filesystem.</param>
        /// <returns>The newly created info object.</returns>
        DependencyFileInfoContainer<T> BuildDependencyFileInfoContainerFromDependingControllerAndDependingOption<T>(
            T referenceObject, ControllerType controllerType, [CanBeNull] string controllerVersion,
            [CanBeNull] string dependingOption);

        /// <summary>
        /// Generates a directory path from the given data nodes to find files.
        /// </summary>
        /// <param name="dependencyNodeDatas"> The node collection to generate the path from.</param>
        /// <param name="generateForFileName">Flag, if to add the filename as well.</param>
        /// <returns>file path to find files for building the kop.</returns>
        string GenerateDependencyPath([NotNull] ICollection<DependencyNodeData> dependencyNodeDatas,
            bool generateForFileName = false);
    }
}
