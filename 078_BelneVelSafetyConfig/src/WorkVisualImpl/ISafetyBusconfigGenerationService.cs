using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    /// <summary>
    /// Interface to handle generation of bus configuration for safety pdi and driversdb import.
    /// </summary>
    public interface ISafetyBusconfigGenerationService
    {
        /// <summary>
        /// Creates the user pdi file.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="previousBuildResults">The previous build results.</param>
        /// <param name="targetDirectory">The target directory.</param>
        void CreateUserPdiFile(IDeviceController controller, IList<IBuildResult> previousBuildResults, string targetDirectory);
    }
}
