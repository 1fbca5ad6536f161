using System.IO;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Class for generation of MICMada.json files.
    /// </summary>
    internal sealed class MicMadaGenerator : IMachineConfigFileGenerator
    {
        /// <summary>
        /// Determines whether the MICMada.json generation is required.
        /// </summary>
        /// <param name="generationContext">The context information for the generation.</param>
        /// <returns><c>true</c> if the generation is required; otherwise <c>false</c>.</returns>
        public bool IsGenerationRequired(IControllerGenerationContext generationContext)
        {
            // No null checks: Robot and RobotProperties must both be present or this throws
            // NullReferenceException.
            return generationContext.Robot.RobotProperties.ModelIntegratedController != null;
        }

        /// <summary>
        /// Generates a binary file with the content of the referenced MICMada.json file.
        /// </summary>
        /// <param name="generationContext">The context information for the generation.</param>
        /// <returns>The generated <see cref="BinFile"/>.</returns>
        /// <exception cref="FileNotFoundException">The referenced file could not be found.</exception>
        public IMachineConfigFile Generate(IControllerGenerationContext generationContext)
        {
            var fileId = generationContext.Robot.RobotProperties.ModelIntegratedController.Id;
            var catalog = generationContext.GetFilesCatalog(generationContext.Robot);
            // Existence is checked up front so a missing reference fails here, while the reader is
            // still deferred.
            if (catalog == null || !catalog.Exists(fileId))
            {
                throw new FileNotFoundException("Could not find reference MICMada.json file for generation.");
            }

            // The catalog is captured and opened only when the BinFile content is requested.
            return new BinFile(() =>
            {
                return catalog.Open(fileId);
            });
        }

        /// <inheritdoc />
        public KrcPath GetKrcPath(IControllerGenerationContext generationContext)
        {
            return new KrcPath("CONFIG:/User/Common/Mada/MICMada.json");
        }
    }
}
