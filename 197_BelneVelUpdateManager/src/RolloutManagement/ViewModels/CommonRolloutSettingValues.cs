using BelneVel.Update.ClientUtils;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// The settings several selected rollouts share; null where they differ.
    /// </summary>
    public class CommonRolloutSettingValues
    {
        public CommonRolloutSettingValues(PackageProvisionMethod? commonPackageProvisionMethod, string commonInstructionFile, int? commonMaximumParallelDownloadsValue)
        {
            CommonPackageProvisionMethod = commonPackageProvisionMethod;
            CommonInstructionFile = commonInstructionFile;
            CommonMaximumParallelDownloadsValue = commonMaximumParallelDownloadsValue;
        }

        /// <summary>
        /// How the packages reach the controllers, or null when the rollouts differ.
        /// </summary>
        public PackageProvisionMethod? CommonPackageProvisionMethod { get; }

        /// <summary>
        /// Full name of the shared bundle, empty when none has one, or null when the rollouts differ.
        /// </summary>
        public string CommonInstructionFile { get; }

        /// <summary>
        /// Maximum number of parallel downloads, or null when the rollouts differ.
        /// </summary>
        public int? CommonMaximumParallelDownloadsValue { get; }
    }
}
