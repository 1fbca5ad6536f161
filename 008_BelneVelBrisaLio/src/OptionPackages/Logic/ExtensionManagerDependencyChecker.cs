/*
 * Decides which option dependencies the installed options leave unmet. Each public method first
 * drops dependencies flagged to be ignored here, then passes the rest to AddMissingDependencies.
 * That method matches each dependency by trimmed, case-insensitive name against installed options
 * that are not uninstalled or registered for uninstall, and checks their versions. An
 * either-option group counts as unmet only when every dependency in the group is missing, so one
 * satisfied member is enough.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.BrisaLio.OptionPackages.ViewModels;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    public class ExtensionManagerDependencyChecker : IExtensionManagerDependencyChecker
    {
        private readonly IOptionCatalogStore optionCatalogStore;

        public ExtensionManagerDependencyChecker(IOptionCatalogStore optionCatalogStore)
        {
            if (optionCatalogStore == null)
            {
                throw new ArgumentNullException("optionCatalogStore");
            }

            this.optionCatalogStore = optionCatalogStore;
        }

        /// <summary>
        /// The result lists each non-ignored, supported dependency of the package that no suitable
        /// installed option satisfies.
        /// </summary>
        public DependencyCheckResult CheckMetaDataDependencies(
            IKopFileInfo kopFileInfo,
            IList<InstalledOptionData> installedOptions)
        {
            var result = new DependencyCheckResult();
            AddMissingDependencies(kopFileInfo.OptionDependencies.Where(MustCheckInWorkVisual), result, installedOptions);
            return result;
        }

        public DependencyCheckResult CheckEitherOptionDependencies(string filename, IList<InstalledOptionData> installedOptions)
        {
            var result = new DependencyCheckResult();
            // The catalog is loaded from the file and disposed when the check ends.
            using (var loadedOptionCatalog = this.optionCatalogStore.LoadCatalog(filename))
            {
                foreach (var eitherOptionDependency in loadedOptionCatalog.OptionDescription.GetEitherOptionDependencies())
                {
                    var missingResult = new DependencyCheckResult();
                    AddMissingDependencies(
                        eitherOptionDependency.Dependencies.Where(MustCheckInWorkVisual),
                        missingResult,
                        installedOptions);
                    // The missing count is compared with the group's full dependency count,
                    // including dependencies filtered out as ignored or unsupported, so a group
                    // holding such a dependency is never reported.
                    if (missingResult.MissingDependencies.Count == eitherOptionDependency.Dependencies.Count)
                    {
                        result.MissingEitherOptionDependencies.Add(eitherOptionDependency);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Collects installed options whose either-option groups would become unmet without the
        /// given package. One child is added per failing group, so an option with two such groups
        /// appears twice.
        /// </summary>
        public void FillEitherOptionDependencyHierarchy(
            OptionPackageDependency dependencyHierarchy,
            IEnumerable<InstalledOptionData> installedOptionPackages)
        {
            // Options without a description are excluded both as candidates and as providers of
            // dependencies.
            var installedOptions = installedOptionPackages.Where(option => option.OptionDescription != null).ToList();

            var currentOption =
                installedOptions.FirstOrDefault(
                    option => string.Equals(option.Name, dependencyHierarchy.Name, StringComparison.InvariantCultureIgnoreCase));
            if (currentOption != null)
            {
                // Removing the package itself makes each group be checked as if it were absent.
                // For example, a group {A, B} fails here when A is this package and B is not
                // installed. The package's own groups are also not examined.
                installedOptions.Remove(currentOption);
            }

            foreach (var installedOption in installedOptions)
            {
                foreach (var eitherOptionDependency in installedOption.OptionDescription.GetEitherOptionDependencies())
                {
                    var missingResult = new DependencyCheckResult();
                    AddMissingDependencies(
                        eitherOptionDependency.Dependencies.Where(MustCheckInWorkVisual),
                        missingResult,
                        installedOptions);

                    if (missingResult.MissingDependencies.Count == eitherOptionDependency.Dependencies.Count)
                    {
                        var packageDependency = new OptionPackageDependency(installedOption.Package, false);
                        dependencyHierarchy.DependentChildren.Add(packageDependency);
                    }
                }
            }
        }

        /// <summary>
        /// Appends to result.MissingDependencies each supported dependency that no installed option
        /// satisfies. It sets result.RestartNeeded when a match is only pending installation or
        /// update.
        /// </summary>
        private static void AddMissingDependencies(
            IEnumerable<Dependency> requiredDependencies,
            DependencyCheckResult result,
            IList<InstalledOptionData> installedOptions)
        {
            foreach (var requiredDependency in requiredDependencies.Where(IsSupported))
            {
                var dependencyIsValid = false;
                var name = requiredDependency.Identifier.Trim();
                var installedOption =
                    installedOptions.FirstOrDefault(
                        io =>
                        string.Equals(io.Name, name, StringComparison.InvariantCultureIgnoreCase)
                        && io.PreparationState != PreparationState.RegisteredForUninstall
                        && io.PreparationState != PreparationState.Uninstalled);

                // A dependency without a version list is satisfied by presence alone.
                dependencyIsValid = installedOption != null && requiredDependency.Versions == null;
                if (installedOption != null && requiredDependency.Versions != null)
                {
                    var linkableDependencyVersions =
                        requiredDependency.Versions.Where(v => v.IsSupported).ToList();

                    // If no supported version entries exist, which happens only for an empty list
                    // because IsSupported already filtered, presence again suffices.
                    dependencyIsValid = !linkableDependencyVersions.Any();

                    foreach (var dependencyVersion in linkableDependencyVersions)
                    {
                        var parsedDependencyVersion = NuGetVersionParser.Parse(dependencyVersion.Version);
                        // The installed version string is parsed with System.Version. The first
                        // version range it fits satisfies the dependency and ends the search.
                        if (ConsistencyChecker.IsVersionValid(new Version(installedOption.Version), parsedDependencyVersion))
                        {
                            // A match that is only registered for install or update still counts
                            // as valid, but needs a restart to take effect.
                            if (installedOption.PreparationState == PreparationState.RegisteredForUpdate
                                || installedOption.PreparationState == PreparationState.RegisteredForInstall)
                            {
                                result.RestartNeeded = true;
                            }

                            dependencyIsValid = true;
                            break;
                        }
                    }
                }

                if (!dependencyIsValid)
                {
                    result.MissingDependencies.Add(requiredDependency);
                }
            }
        }

        /// <summary>
        /// Dependencies without versions are kept, while versioned ones are kept only if at least
        /// one version entry is supported. A dependency whose only version entries are unsupported
        /// is skipped entirely.
        /// </summary>
        private static bool IsSupported(Dependency dependency)
        {
            if (dependency.Versions == null || dependency.Versions.Count == 0)
            {
                return true;
            }

            return dependency.Versions.Any(v => v.IsSupported);
        }

        private static bool MustCheckInWorkVisual(Dependency dependency)
        {
            return !dependency.IgnoreDependencyInWoVOptionManagement;
        }
    }
}
