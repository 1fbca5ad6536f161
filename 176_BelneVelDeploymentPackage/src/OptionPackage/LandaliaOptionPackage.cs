using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Outcome of searching repositories for all requested on-demand packages.
    /// </summary>
    public enum OnDemandPackageCheckResult
    {
        AllPackagesFound,
        NotAllPackagesFound,
        Failed,
        AccessDenied,
        Canceled
    }
    /// <summary>
    /// Steps and end states of an on-demand install, from the existence check through copying and
    /// checking to installing.
    /// </summary>
    public enum OnDemandPackageInstallationState
    {
        None,
        CheckingOptionPackageExistence,
        NotFound,
        AlreadyInstalledInAnotherProfile,
        AlreadyInstalledInDynamicProfile,
        FoundInExternalRepository,
        Copying,
        Copied,
        CheckingDependencies,
        CheckingCompatibility,
        Installing,
        Installed,
        Failed,
        InvalidPackage,
        Canceled,
        Skipped
    }

    /// <summary>
    /// Availability of a package in a repository, including an available update.
    /// </summary>
    public enum OptionPackageAvailability
    {
        Exists,
        UpdateExists,
        NotExist,
        AccessDenied,
        UnknownError
    }
}
