using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using System;
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Defines a dependency checker.
    /// </summary>
    public interface IDependencyChecker
    {
        #region Public methods

        /// <summary>
        /// Returns the child optionPackages of the given option.
        /// </summary>
        /// <param name="optionPackageName">The parent option package.</param>
        /// <param name="landaliaOptionPackages">List of available option packages</param>
        /// <returns>List of child option packages.</returns>
        IEnumerable<LandaliaOptionPackage> GetDependentChildOptions(string optionPackageName, IEnumerable<LandaliaOptionPackage> landaliaOptionPackages);

        /// <summary>
        /// Returns the child optionPackages of the given option.
        /// </summary>
        /// <param name="optionPackageName">The parent option package.</param>
        /// <param name="version">The option package version</param>
        /// <param name="landaliaOptionPackages">List of available option packages</param>
        /// <returns>List of child option packages.</returns>
        IEnumerable<LandaliaOptionPackage> GetDependentChildOptionsWithInvalidVersion(string optionPackageName, Version version, IEnumerable<LandaliaOptionPackage> landaliaOptionPackages);

        /// <summary>
        /// Fills the dependencyHierarchy with the children of type "Invalid".
        /// </summary>
        /// <param name="dependencyHierarchy">The dependency hierarchy.</param>
        /// <param name="installedOptionPackages">The installed option packages.</param>
        void FillDependencyHierarchyWithInvalidOptionPackages(OptionPackageDependency dependencyHierarchy, IEnumerable<LandaliaOptionPackage> installedOptionPackages);

        /// <summary>
        /// Fill the dependencyHierarchy-Object with the dependent option packages aka children.
        /// </summary>
        /// <param name="dependencyHierarchy">The dependency hierarchy.</param>
        /// <param name="installedOptionPackages">The installed option packages.</param>
        void FillDependencyHierarchy(OptionPackageDependency dependencyHierarchy, IEnumerable<LandaliaOptionPackage> installedOptionPackages);

        /// <summary>
        /// Gets string containing all invalid options.
        /// </summary>
        /// <param name="dependencyHierarchy">The dependency hierarchy.</param>
        /// <param name="level">The level.</param>
        /// <returns>String containing all invalid options.</returns>
        string GetInvalidOptionsText(OptionPackageDependency dependencyHierarchy, int level);

        /// <summary>
        /// Flattens the dependency hierarchy into its option packages.
        /// </summary>
        IEnumerable<LandaliaOptionPackage> GetLandaliaOptionPackages(OptionPackageDependency dependencyHierarchy);

        #endregion
    }
}
