/*
 * Installs one option package file into a named profile without user interaction and turns the
 * installer's events into one success-or-failure result. InstallPackage builds an installer from
 * the factory and attaches handlers that write to shared local result and exception variables. It
 * attaches them before InstallAsync starts, then awaits the installation and returns whatever the
 * handlers and the task status left in those variables.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Misc;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.Common.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    public class OptionPackageSilentInstaller : IOptionPackageSilentInstaller
    {
        private readonly IKopFileInfoBuilder                 kopFileInfoBuilder;
        private readonly IKopFileInstallerFactory        kopFileInstallerFactory;
        private readonly IOptionPackageAccess      optionPackageAccess;
        private readonly IOptionProfileManager optionProfileManager;

        public OptionPackageSilentInstaller
        (
            [NotNull] IKopFileInstallerFactory kopFileInstallerFactory,
            [NotNull] IOptionPackageAccess optionPackageAccess,
            [NotNull] IKopFileInfoBuilder kopFileInfoBuilder,
            [NotNull] IOptionProfileManager optionProfileManager
        )
        {
            this.kopFileInstallerFactory = kopFileInstallerFactory ?? throw new ArgumentNullException(nameof(kopFileInstallerFactory));
            this.optionPackageAccess = optionPackageAccess ?? throw new ArgumentNullException(nameof(optionPackageAccess));
            this.kopFileInfoBuilder = kopFileInfoBuilder ?? throw new ArgumentNullException(nameof(kopFileInfoBuilder));
            this.optionProfileManager = optionProfileManager ?? throw new ArgumentNullException(nameof(optionProfileManager));
        }

        public async Task<OperationExecutionResult<GeneralOperationResult>> InstallPackage
        (
            [NotNull] string          packageFilePath,
            [NotNull] string          targetProfile,
            [NotNull] IProgress <int> installationProgress
        )
        {
            if (string.IsNullOrEmpty(packageFilePath))
            {
                throw new ArgumentException("File path of option package cannot be null or empty.", nameof(packageFilePath));
            }

            if (string.IsNullOrEmpty(targetProfile))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(targetProfile));
            }

            if (installationProgress == null)
            {
                throw new ArgumentNullException(nameof(installationProgress));
            }

            var installer = kopFileInstallerFactory.GetKopFileInstaller(optionPackageAccess, kopFileInfoBuilder, optionProfileManager);

            // Starts as Succeeded; any handler below may switch it to Failed, and nothing switches
            // it back.
            var result = GeneralOperationResult.Succeeded;
            // Only TaskAborted sets this, so a failure reported through TaskCompleted or the task
            // status is returned with a null exception.
            Exception exception = null;

            installer.TaskAborted+=
                (_, args) =>
                {
                    result = GeneralOperationResult.Failed;
                    exception = args.Exception;
                };

            installer.TaskCompleted+= (_, args) =>
                                      {
                                          // A completion that carries no option package counts as
                                          // a failure.
                                          if (args.OptionPackage == null)
                                          {
                                              result = GeneralOperationResult.Failed;
                                          }
                                      };

            installer.TaskProgressChanged+=
                (
                    _,
                    progressChanged) =>
                {
                    // Percentages above 100 are dropped, so 120 is never reported; any value up to
                    // 100 is passed on unchanged.
                    if (progressChanged.ProgressPercentage <= 100)
                    {
                        installationProgress.Report(progressChanged.ProgressPercentage);
                    }
                };

            var installTask = installer.InstallAsync(packageFilePath, targetProfile);
            // ConfigureAwait(false) lets the rest of the method run on a thread-pool thread
            // instead of the caller's context.
            await installTask.ConfigureAwait(false);
            if (installTask.Status != TaskStatus.RanToCompletion)
            {
                result = GeneralOperationResult.Failed;
            }

            return new OperationExecutionResult<GeneralOperationResult>(result, exception);
        }
    }
}
