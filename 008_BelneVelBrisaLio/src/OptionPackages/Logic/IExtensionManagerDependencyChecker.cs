/*
 * Declares checks of a package's dependencies against the installed option packages: two of them
 * return a DependencyCheckResult, and one returns nothing and works on the dependency hierarchy it
 * is given.
 */
using System.Collections.Generic;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.BrisaLio.OptionPackages.ViewModels;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Checks the dependencies of a package to install against the installed option packages.
    /// </summary>
    public interface IExtensionManagerDependencyChecker
    {
        /// <summary>
        /// Takes the package as parsed KOP file info, whereas the next check takes a file name.
        /// </summary>
        DependencyCheckResult CheckMetaDataDependencies(IKopFileInfo kopFileInfo, IList<InstalledOptionData> installedOptions);

        DependencyCheckResult CheckEitherOptionDependencies(string filename, IList<InstalledOptionData> installedOptions);

        void FillEitherOptionDependencyHierarchy(OptionPackageDependency dependencyHierarchy, IEnumerable<InstalledOptionData> installedOptionPackages);
    }
}
