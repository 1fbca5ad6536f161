using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Provides a class that generates <see cref="IMachineConfigFile"/>.
    /// </summary>
    public interface IMachineConfigFileGenerator
    {
        /// <summary>
        /// Checks if generation for this file is required
        /// </summary>
        /// <param name="generationContext">Generation context for which to determine if file generation is required</param>
        /// <returns>True if file generation is required, else false</returns>
        bool IsGenerationRequired(IControllerGenerationContext generationContext);

        /// <summary>
        /// Generates a <see cref="IMachineConfigFile"/>
        /// </summary>
        /// <param name="generationContext">Generation context to generate file for</param>
        /// <returns>Generated file</returns>
        IMachineConfigFile Generate(IControllerGenerationContext generationContext);

        /// <summary>
        /// Returns file path to <see cref="IMachineConfigFile"/> to generate.
        /// </summary>
        KrcPath GetKrcPath(IControllerGenerationContext generationContext);
    }
}
