using System.Collections.Generic;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.DeploymentPackage.OptionPackage.Common
{
    /// <summary>
    /// Provides functionality to add, modify or remove files from the content of other files using file manipulation history.
    /// </summary>
    public interface IFileManipulationTargetProvider
    {
        /// <summary>
        /// Gets the file manipulation target files.
        /// </summary>
        /// <param name="kopFilePath">The kop file path.</param>
        /// <param name="fullDeviceInfo">The device info.</param>
        /// <returns>Full path of the files to manipulate.</returns>
        IEnumerable<string> GetFileManipulationTargetFiles(string kopFilePath, FullDeviceInfo fullDeviceInfo);
    }
}
