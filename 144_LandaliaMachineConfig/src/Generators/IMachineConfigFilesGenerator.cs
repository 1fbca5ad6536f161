using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Provides classes to generate <see cref="IMachineConfigFilesGenerator"/>.
    /// </summary>
    public interface IMachineConfigFilesGenerator
    {
        /// <summary>
        /// Directory-level counterpart of IMachineConfigFileGenerator. Generate returns
        /// DirectoryData instead of a single file.
        /// </summary>
        bool IsGenerationRequired(IControllerGenerationContext generationContext);
        DirectoryData Generate(IControllerGenerationContext generationContext);
    }
}
