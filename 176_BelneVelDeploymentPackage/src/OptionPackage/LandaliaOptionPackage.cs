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
        Canceled,
        AllPackagesAvailable = AllPackagesFound,
        OptionPackagesNotAvailable = NotAllPackagesFound,
        OperationFailed = Failed,
        OperationInterrupted = Canceled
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
        Skipped,
        NotAvailable = NotFound,
        QueryManifestFileFailed = 16,
        Unpacked = 17,
        UnpackingFailed = 18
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
        UnknownError,
        Available = Exists,
        // The package exists in a repository; whether it is the local one the finder reads from the accessor.
        AvailableInExternalRepository = Exists,
        AvailableInLocalRepository = Exists,
        // A hit of another version than asked for: the accessors report one only when it is newer (an older one
        // counts as Available).
        DifferentVersionAvailable = UpdateExists,
        NewerVersionAvailable = UpdateExists,
        NotAvailable = NotExist,
        PackageNotExists = NotExist
    }
}

namespace BelneVel.DeploymentPackage.OptionPackage
{
    using System.Collections.Generic;
    using BelneVel.Contracts.DeviceInfoService;

    /// <summary>
    /// An option package file (.kop) together with the option data read from it.
    /// </summary>
    public class LandaliaOptionPackage
    {
        public LandaliaOptionPackage([NotNull] OptionData optionData)
        {
            OptionData = optionData ?? throw new System.ArgumentNullException(nameof(optionData));
        }

        public OptionData OptionData { get; }

        public string Name => OptionData.Name;

        public string DisplayName => string.IsNullOrEmpty(OptionData.DisplayName) ? OptionData.Name : OptionData.DisplayName;

        public BelneVel.Contracts.Version Version => OptionData.Version;

        public string Path { get; set; }

        public List<string> CatalogPaths { get; set; } = new List<string>();

        /// <summary>
        /// The package icon lies beside the package file under the same name.
        /// </summary>
        public string ImagePath => Path == null ? null : System.IO.Path.ChangeExtension(Path, ".png");
    }
}
