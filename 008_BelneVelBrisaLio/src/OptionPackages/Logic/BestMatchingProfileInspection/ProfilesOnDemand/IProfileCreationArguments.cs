/*
 * Groups the six collaborators that profile creation draws on: dependency validation and its
 * message text, external on-demand package installation, option compatibility checking, directory
 * copying with progress, and removal of unneeded packages.
 */
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand
{
    public interface IProfileCreationArguments
    {
        ILandaliaOptionPackageValidator DependencyChecker { get; }
        IDependencyValidationMessageCreator DependencyValidationMessageCreator { get; }
        IExternalOnDemandPackageInstaller ExternalOnDemandPackageInstaller { get; }
        IOptionCompatibilityChecker OptionCompatibilityChecker { get; }
        IProgressDirectoryCopier ProgressDirectoryCopier { get; }
        IUnnecessaryPackageRemover UnnecessaryPackageRemover { get; }

    }
}
