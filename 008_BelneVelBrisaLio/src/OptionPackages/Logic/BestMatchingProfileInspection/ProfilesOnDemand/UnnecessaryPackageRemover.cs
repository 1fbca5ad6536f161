namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using DeploymentPackage.OptionPackage;
    using DeploymentPackage.OptionPackage.OptionProfile;
    using BelneVel.AFApplicationCore.Contracts;
    using CoreUtil.IO;
    using CoreUtil.Misc;
    using JetBrains.Annotations;
    using BrisaLio.OptionPackages.ViewModels;

    /// <summary>
    ///   An unnecessary package remover.
    /// </summary>
    public class UnnecessaryPackageRemover : IUnnecessaryPackageRemover
    {
        private readonly BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.WorkVisual.IWorkVisualCatalogStoreCache catalogStoreCache;

        private readonly IExtensionManager extensionManager;

        private readonly IFileSystemAccess fileSystemAccess;

        private readonly IOptionAndOptionDependenciesRemover optionAndOptionDependenciesRemover;

        private readonly IOptionProfileAdapterCreator optionProfileAdapterCreator;

        /// <summary>
        ///   Initializes a new instance of the <see cref="UnnecessaryPackageRemover" /> class.
        /// </summary>
        /// <param name="optionProfileAdapterCreator"> The option profile adapter creator. </param>
        /// <param name="catalogStoreCache"> The catalog store cache. </param>
        /// <param name="optionAndOptionDependenciesRemover"> The option and option dependencies remover. </param>
        /// <param name="fileSystemAccess"> The file system access. </param>
        /// <param name="extensionManager"> The extension manager. </param>
        public UnnecessaryPackageRemover([NotNull] IOptionProfileAdapterCreator optionProfileAdapterCreator, [NotNull] BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.WorkVisual.IWorkVisualCatalogStoreCache catalogStoreCache, [NotNull] IOptionAndOptionDependenciesRemover optionAndOptionDependenciesRemover, [NotNull] IFileSystemAccess fileSystemAccess, [NotNull] IExtensionManager extensionManager)
        {
            this.optionProfileAdapterCreator = optionProfileAdapterCreator ?? throw new ArgumentNullException(nameof(optionProfileAdapterCreator));
            this.catalogStoreCache = catalogStoreCache ?? throw new ArgumentNullException(nameof(catalogStoreCache));
            this.optionAndOptionDependenciesRemover = optionAndOptionDependenciesRemover ?? throw new ArgumentNullException(nameof(optionAndOptionDependenciesRemover));
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.extensionManager = extensionManager ?? throw new ArgumentNullException(nameof(extensionManager));
        }

        /// <summary>
        ///   Removes the unnecessary packages.
        /// </summary>
        /// <param name="packagesToRemove"> The packages to remove. </param>
        /// <param name="profile"> The profile. </param>
        /// <param name="progress"> The progress. </param>
        /// <param name="cancellationToken"> The cancellation token. </param>
        /// <returns> The results of package installation. </returns>
        public async Task<OperationExecutionResult<PackageRemoveResult>> RemoveUnnecessaryPackages([NotNull] IEnumerable<LandaliaOptionPackage> packagesToRemove, [NotNull] ExtendedOptionProfile profile, [NotNull] IProgress<int> progress, CancellationToken cancellationToken)
        {
            if (packagesToRemove == null)
            {
                throw new ArgumentNullException(nameof(packagesToRemove));
            }

            if (profile == null)
            {
                throw new ArgumentNullException(nameof(profile));
            }

            if (progress == null)
            {
                throw new ArgumentNullException(nameof(progress));
            }

            var removedPackages = 0;
            // Materialized once so the name lookup below and the length used for progress do not
            // enumerate the caller's sequence again.
            var optionPackagesToRemove = packagesToRemove as LandaliaOptionPackage[] ?? packagesToRemove.ToArray();

            if (!profile.IsActive)
            {
                // Inactive profiles are handled by deleting package folders on a thread-pool task,
                // so the caller is not blocked by file I/O; removedPackages is still zero here and
                // only seeds the percentage count.
                return await Task.Factory.StartNew(() => this.RemovePackagesDirectories(optionPackagesToRemove, progress, cancellationToken, removedPackages)).ConfigureAwait(false);
            }

            // Every option of the profile is wrapped, not only those being removed, because the
            // dependency remover needs the full installed set and the restart flag is computed
            // across all of them.
            var allInstalledPackagesInDynamicProfile = profile.Options.Select(x => this.optionProfileAdapterCreator.CreateOptionData(x, this.catalogStoreCache, PreparationState.None, false, false)).ToList();
            // Options are matched to packages by name only; a package whose name is not in the
            // profile is silently ignored, and an empty match leaves the loop unrun and returns
            // success with no progress report.
            var optionDataToRemoveFromProfile = profile.Options.Where(x => optionPackagesToRemove.Any(y => y.Name == x.Name)).Select(x => this.optionProfileAdapterCreator.CreateOptionData(x, this.catalogStoreCache, PreparationState.None, false, false)).ToArray();

            foreach (var option in optionDataToRemoveFromProfile)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    // Cancellation is checked only between options; an option already being
                    // removed finishes first, and the result may still carry RestartRequired from
                    // work done earlier.
                    return new OperationExecutionResult<PackageRemoveResult>(GetCanceledPackageRemoveResult(allInstalledPackagesInDynamicProfile));
                }

                // Already uninstalled options are skipped without counting toward progress, so the
                // final report can stay below 100.
                if (option.PreparationState == PreparationState.Uninstalled || option.PreparationState == PreparationState.RegisteredForUninstall)
                {
                    continue; // Skip option which is already uninstalled
                }

                try
                {
                    await this.optionAndOptionDependenciesRemover.RemoveOptionAndDependenciesAsync(option, allInstalledPackagesInDynamicProfile).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    // The first failure stops the loop; options after it are not attempted, and
                    // the exception travels with the result instead of being thrown.
                    return new OperationExecutionResult<PackageRemoveResult>(IsRestartRequired(allInstalledPackagesInDynamicProfile, PackageRemoveResult.Failed), exception);
                }

                // We are using this in order to report progress as percentage back to UI.
                var uninstalledDataPercentage = ((double)++removedPackages / optionDataToRemoveFromProfile.Length) * 100;
                // Percentage of matched options handled so far, e.g. the 2nd of 3 gives 66.67,
                // which rounds to 67.
                progress.Report(Convert.ToInt32(uninstalledDataPercentage));
            }

            return GetSuccessfulPackageRemoveResult(allInstalledPackagesInDynamicProfile);
        }

        /// <summary>
        ///   Gets the canceled package remove result.
        /// </summary>
        /// <param name="allInstalledPackagesInDynamicProfile"> All installed packages in dynamic profile. </param>
        /// <returns> A PackageRemoveResult. </returns>
        private static PackageRemoveResult GetCanceledPackageRemoveResult(IEnumerable<InstalledOptionData> allInstalledPackagesInDynamicProfile)
        {
            var packageRemoveResultStatus = PackageRemoveResult.Canceled;

            // Cancelled is kept and RestartRequired is added as a flag, so callers must test bits
            // rather than compare for equality.
            packageRemoveResultStatus = IsRestartRequired(allInstalledPackagesInDynamicProfile, packageRemoveResultStatus);

            return packageRemoveResultStatus;
        }

        /// <summary>
        ///   Gets the successful package remove result.
        /// </summary>
        /// <param name="allInstalledPackagesInDynamicProfile"> All installed packages in dynamic profile. </param>
        /// <returns> An OperationExecutionResult&lt;PackageRemoveResult&gt; </returns>
        private static OperationExecutionResult<PackageRemoveResult> GetSuccessfulPackageRemoveResult([NotNull] IEnumerable<InstalledOptionData> allInstalledPackagesInDynamicProfile)
        {
            // Restart is needed if any option in the whole profile asks for it, not only the
            // removed ones.
            if (allInstalledPackagesInDynamicProfile.Any(x => x.ApplicationRestartRequired))
            {
                return new OperationExecutionResult<PackageRemoveResult>(PackageRemoveResult.Successful | PackageRemoveResult.RestartRequired);
            }

            return new OperationExecutionResult<PackageRemoveResult>(PackageRemoveResult.Successful);
        }

        /// <summary>
        ///   Determines whether is restart required.
        /// </summary>
        /// <param name="allInstalledPackagesInDynamicProfile"> All installed packages in dynamic profile. </param>
        /// <param name="packageRemoveResult"> The package remove result. </param>
        /// <returns> A PackageRemoveResult. </returns>
        private static PackageRemoveResult IsRestartRequired([NotNull] IEnumerable<InstalledOptionData> allInstalledPackagesInDynamicProfile, PackageRemoveResult packageRemoveResult)
        {
            if (allInstalledPackagesInDynamicProfile.Any(x => x.ApplicationRestartRequired))
            {
                packageRemoveResult |= PackageRemoveResult.RestartRequired;
            }

            return packageRemoveResult;
        }

        /// <summary>
        ///   Removes the packages directories.
        /// </summary>
        /// <param name="packagesToRemove"> The packages to remove. </param>
        /// <param name="progress"> The progress. </param>
        /// <param name="cancellationToken"> The cancellation token. </param>
        /// <param name="removedPackages"> The removed packages. </param>
        /// <returns> An OperationExecutionResult&lt;PackageRemoveResult&gt; </returns>
        private OperationExecutionResult<PackageRemoveResult> RemovePackagesDirectories([NotNull] IEnumerable<LandaliaOptionPackage> packagesToRemove, IProgress<int> progress, CancellationToken cancellationToken, int removedPackages)
        {
            // The caller already passes an array, so this cast reuses it without copying.
            var optionPackagesToRemove = packagesToRemove as LandaliaOptionPackage[] ?? packagesToRemove.ToArray();
            var deleteDirectory = false;

            foreach (var package in optionPackagesToRemove)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    // Packages removed before cancellation stay removed, and no restart flag is
                    // reported even if some were deferred.
                    return new OperationExecutionResult<PackageRemoveResult>(PackageRemoveResult.Canceled); // the operation has been canceled
                }

                try
                {
                    var directoryPath = Path.GetDirectoryName(package.Path);
                    // Deletes the folder that contains the package file, with everything inside
                    // it, not just the file.
                    this.fileSystemAccess.DeleteDirectory(directoryPath, true);
                }
                catch
                {
                    // If the folder cannot be deleted (for example because files are locked), the
                    // package is registered to be uninstalled on the next start, and this still
                    // counts as progress.
                    this.extensionManager.RegisterExtensionForUnInstallation(package.Path, package.Name, package.Version.ToString());
                    // Despite its name, this flag means at least one deletion was deferred, which
                    // forces the restart result.
                    deleteDirectory = true;
                }

                // Every package counts, whether it was deleted now or deferred, so an uncancelled
                // run always reports 100 at the end.
                var uninstalledDataPercentage = ((double)++removedPackages / optionPackagesToRemove.Length) * 100;
                progress.Report(Convert.ToInt32(uninstalledDataPercentage));
            }

            if (deleteDirectory)
            {
                return new OperationExecutionResult<PackageRemoveResult>(PackageRemoveResult.Successful | PackageRemoveResult.RestartRequired);
            }

            return new OperationExecutionResult<PackageRemoveResult>(PackageRemoveResult.Successful);
        }
    }
}
