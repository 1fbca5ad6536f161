using System.IO;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Provides functionality to generate a <see cref="BinFile"/> for the given firmware version.
    /// </summary>
    internal sealed class DampTabGenerator : IMachineConfigFileGenerator
    {
        /// <summary>
        /// Gets a value indicating if the DampTab.bin file is required to be generated.
        /// </summary>
        /// <param name="generationContext">The generation context.</param>
        /// <returns>True if file generation is required else false.</returns>
        public bool IsGenerationRequired(IControllerGenerationContext generationContext)
        {
            // Only checks that a DampTab reference exists; whether the file is present in the
            // catalog is checked in Generate.
            return generationContext.Robot.RobotProperties.DampTab != null;
        }

        /// <summary>
        /// Generates the file for the given generation context.
        /// </summary>
        /// <param name="generationContext">The generation context.</param>
        /// <returns>The generated file.</returns>
        public IMachineConfigFile Generate(IControllerGenerationContext generationContext)
        {
            // Assumes IsGenerationRequired returned true; with no DampTab reference this
            // dereferences null.
            string fileId = generationContext.Robot.RobotProperties.DampTab.Id;
            IFilesCatalog filesCatalog = generationContext.GetFilesCatalog(generationContext.Robot);
            // A missing catalog and a missing file both surface as FileNotFoundException.
            if (filesCatalog == null || !filesCatalog.Exists(fileId))
            {
                throw new FileNotFoundException("Could not find reference DampTab.bin file for generation.");
            }

            // The stream is not opened here but only when the delegate is invoked.
            return new BinFile(() => filesCatalog.Open(fileId));
        }

        /// <summary>
        /// Gets the KRC path where the file will be located on the controller.
        /// </summary>
        /// <param name="generationContext">The generation context.</param>
        /// <returns>The KRC path.</returns>
        public KrcPath GetKrcPath(IControllerGenerationContext generationContext)
        {
            return new KrcPath("CONFIG:/User/Common/Mada/DampTab.bin");
        }
    }
}
