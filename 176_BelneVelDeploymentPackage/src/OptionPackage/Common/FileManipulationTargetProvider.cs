using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.DeploymentPackage.OptionPackage.Common
{
    /// <summary>
    /// Provider to get the file manipulation target files for a given kop file.
    /// </summary>
    public class FileManipulationTargetProvider : IFileManipulationTargetProvider
    {
        #region fields private

        /// <summary>
        /// The option package accessor.
        /// </summary>
        private readonly LandaliaOptionPackageAccessor optionPackageAccessor;

        /// <summary>
        /// The target exist checker.
        /// </summary>
        private readonly ITargetExistChecker targetExistChecker;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FileManipulationTargetProvider"/> class.
        /// </summary>
        /// <param name="targetExistChecker">
        /// The target exist checker.
        /// </param>
        public FileManipulationTargetProvider(ITargetExistChecker targetExistChecker)
        {
            // The checker decides which manipulation targets survive; it is stored as given, so a
            // null checker only fails later, on the first enumeration.
            this.targetExistChecker = targetExistChecker;
            // Each provider owns its own accessor; the accessor keeps no state between calls.
            this.optionPackageAccessor = new LandaliaOptionPackageAccessor();
        }

        /// <summary>
        /// Gets the file manipulation target files.
        /// </summary>
        /// <param name="kopFilePath">
        /// The kop file.
        /// </param>
        /// <param name="fullDeviceInfo">
        /// The full device info.
        /// </param>
        /// <returns>
        /// The target files.
        /// </returns>
        public IEnumerable<string> GetFileManipulationTargetFiles(string kopFilePath, FullDeviceInfo fullDeviceInfo)
        {
            // Only targets that already exist on the controller are returned; the filter runs
            // lazily, so existence is checked when the caller enumerates, not when this method
            // returns.
            return this.optionPackageAccessor.FileManipulationTargets(kopFilePath, fullDeviceInfo.GetPlatformDescription())
                .Where(this.targetExistChecker.TargetExist);
        }
    }
}
