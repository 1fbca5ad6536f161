/*
 * Looks up an option package in a local or external repository through the on-demand repository
 * manager. A package in the local repository is opened where it is. A package in an external
 * repository is first copied to a temporary path and opened from there. The method returns null
 * when the package is not available or the copy fails. It throws when an "available" check result
 * is missing the data it needs. Ordinal and Source describe this finder to its callers.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement.OptionPackageFinder;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.PackageFinders
{
    public class RepositoryOptionPackageFinder : IOptionPackageFinder
    {
        private readonly IExternalPackagePathManager externalPackagePathManager;
        private readonly IFileCopier fileCopier;
        private readonly IOnDemandOptionPackageRepositoryManager onDemandOptionPackageRepositoryManager;
        private readonly IOptionPackageAccess optionPackageAccess;

        /// <summary>
        /// Every dependency is required, and a null dependency fails here at construction time
        /// rather than later during a lookup.
        /// </summary>
        public RepositoryOptionPackageFinder(
            [NotNull] IOnDemandOptionPackageRepositoryManager onDemandOptionPackageRepositoryManager,
            [NotNull] IExternalPackagePathManager externalPackagePathManager, [NotNull] IFileCopier fileCopier,
            [NotNull] IOptionPackageAccess optionPackageAccess)
        {
            this.onDemandOptionPackageRepositoryManager = onDemandOptionPackageRepositoryManager ??
                                                          throw new ArgumentNullException(
                                                              nameof(onDemandOptionPackageRepositoryManager));
            this.externalPackagePathManager = externalPackagePathManager ?? throw new ArgumentNullException(nameof(externalPackagePathManager));
            this.fileCopier = fileCopier ?? throw new ArgumentNullException(nameof(fileCopier));
            this.optionPackageAccess = optionPackageAccess ?? throw new ArgumentNullException(nameof(optionPackageAccess));
        }

        /// <inheritdoc />
        public int Ordinal => 2;

        /// <inheritdoc />
        public PackagePlace Source => PackagePlace.RepositoryOrUsb;

        /// <inheritdoc />
        public async Task<PackageFindResult> FindPackage(OptionPackageInfo optionPackageInfo, CancellationToken cancellationToken)
        {
            if (optionPackageInfo == null)
            {
                throw new ArgumentNullException(nameof(optionPackageInfo));
            }

            LandaliaOptionPackageName optionPackageName = optionPackageInfo.Name;

            // The synchronous repository check runs on a task so the caller is not blocked. The
            // token only prevents the task from starting if cancellation is already requested; it
            // does not interrupt a check that is running.
            OptionPackageCheckResult packageCheckResultFromRepository = await Task.Factory.StartNew(
                    () => onDemandOptionPackageRepositoryManager.IsOptionPackageExist(optionPackageName, optionPackageInfo.Version),
                    cancellationToken)
                .ConfigureAwait(false);

            // Any availability other than the local or external repository counts as not found
            // here and produces null rather than an exception.
            if (packageCheckResultFromRepository.Availability != OptionPackageAvailability.AvailableInLocalRepository &&
                packageCheckResultFromRepository.Availability != OptionPackageAvailability.AvailableInExternalRepository)
            {
                return null;
            }

            IOnDemandOptionPackageRepositoryAccessor repositoryAccessor = packageCheckResultFromRepository.OptionPackageRepositoryAccessor;
            IFileInfo optionPackagePathAtRepository = packageCheckResultFromRepository.OptionPackagePath;

            // An available result must carry an accessor, a path and a version. If any of them is
            // missing, the result is treated as inconsistent and the method throws.
            if (repositoryAccessor == null || optionPackagePathAtRepository == null || packageCheckResultFromRepository.PackageVersion == null)
            {
                throw new InvalidOperationException("Invalid option package availability.");
            }

            string optionPackagePath;

            // A local repository package is used in place, so no copy is made and nothing can fail
            // before it is opened.
            if (repositoryAccessor.IsLocalRepository)
            {
                optionPackagePath = optionPackagePathAtRepository.FullName;
            }
            else
            {
                // The external file is copied to the temporary path that
                // externalPackagePathManager gives for this package, and the package is then
                // opened from that copy.
                string temporaryPackagePath = externalPackagePathManager.GetTemporaryPathOfPackage(optionPackageInfo);
                optionPackagePath = temporaryPackagePath;

                var copyResult = await fileCopier.CopyFileAsync(optionPackagePathAtRepository.FullName, optionPackagePath ,null, cancellationToken).ConfigureAwait(false);

                // Any copy outcome other than Success is reported like a missing package, as null.
                if (copyResult.Result != CopyResult.Success)
                {
                    return null;
                }
            }

            // The version comes from the repository check result rather than from
            // optionPackageInfo, so it reflects what the repository reported.
            return new PackageFindResult(optionPackageAccess.GetOptionPackage(optionPackagePath), Source, packageCheckResultFromRepository.PackageVersion);
        }
    }
}
