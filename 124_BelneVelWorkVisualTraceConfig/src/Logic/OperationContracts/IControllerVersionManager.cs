using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts
{
    /// <summary>
    /// Finds controller versions and compares them across minor version ranges.
    /// </summary>
    public interface IControllerVersionManager
    {
        /// <summary>
        /// Works out the controller versions offered for a feature path, from the supported
        /// versions grouped by key.
        /// </summary>
        IEnumerable<ControllerVersionAdapter> GetAvailableControllerVersions(
            string featurePath,
            IDictionary<string, IList<string>> allSupportedControllerVersions);

        /// <summary>
        /// Gets the versions from <paramref name="zipDirectoryPath"/>.
        /// </summary>
        /// <param name="zipDirectoryPath">The zip directory path.</param>
        /// <returns>
        /// Returns all <see cref="Version"/> inforamtions of <paramref name="zipDirectoryPath"/>.
        /// If no controller version could be determined an empty <see cref="IEnumerable{T}"/> is returned.
        /// </returns>
        IEnumerable<Version> GetVersionsFromZipDirectory([NotNull]string zipDirectoryPath);
    
        /// <summary>
        /// Computes the best match of a given <see cref="Version"/>. Only minor range version are considered. For Example:
        /// 
        /// Consider the list of available controller versions in WorkVisual is
        /// 1.1.2 1.2.1 1.2.3 1.2.10 1.3.0 1.3.1 1.3.5
        /// 
        /// If target is equal to 1.2.x, the best match is 1.2.10 because it is larger than 1.2.3
        /// If target is greater to 1.2.x, the best match is 1.3.5 because it is larger than 1.3.1
        /// If target is smaller to 1.2.x, the best match is 1.2.1 because it is larger than 1.1.2
        /// </summary>
        /// <param name="versions">the available version</param>
        /// <param name="target">the version whose minor-range match should be found</param>
        /// <returns>true if there is one</returns>
        bool HasVersionBestMatchInMinorRange(IEnumerable<Version> versions, Version target);
    }
}
