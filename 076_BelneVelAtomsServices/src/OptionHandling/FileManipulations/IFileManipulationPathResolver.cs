using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// interface for IFileManipulationPathResolver
    /// </summary>
    public interface IFileManipulationPathResolver
    {
        /// <summary>
        /// Gets all files in the working directory or its subdirectories.
        /// </summary>
        /// <param name="targetFilePath">Target file path, whose directory is being searched for files</param>
        /// <param name="isRecursiveSearch">Flag determining whether to recursively search target file directory.</param>
        /// <returns>A collection of paths.</returns>
        IEnumerable<string> GetFilesToManipulate(string targetFilePath, bool isRecursiveSearch);

        /// <summary>
        /// Gets the target path for the additional external files which are used for file manipulations.
        /// </summary>
        /// <param name="fileManipulation">The file manipulation definition.</param>
        /// <param name="deviceControllerExternalFiles">The external files from the device controller.</param>
        /// <returns>A collection of target paths.</returns>
        IEnumerable<string> GetTargetPathForExternalFilesToManipulate([NotNull]FileManipulation fileManipulation, [NotNull]IEnumerable<IExternalFile> deviceControllerExternalFiles);
    }
}
