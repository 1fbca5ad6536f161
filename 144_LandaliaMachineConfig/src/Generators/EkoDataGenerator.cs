using System.IO;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Provides functionality to generate a <see cref="BinFile"/> for the given firmware version.
    /// </summary>
    public class EkoDataGenerator : IMachineConfigFileGenerator
    {
        /// <summary>
        /// Gets a value indicating if the EKOData.xml file is required to be generated.
        /// </summary>
        /// <param name="generationContext">The generation context.</param>
        /// <returns>True if file generation is required else false.</returns>
        public bool IsGenerationRequired(IControllerGenerationContext generationContext)
        {
            // Only checks that an Eko reference exists; catalog and file presence are checked in
            // Generate.
            return generationContext.Robot.RobotProperties.Eko != null;
        }

        /// <summary>
        /// Generates the file for the given generation context.
        /// </summary>
        /// <param name="generationContext">The generation context.</param>
        /// <returns>The generated file.</returns>
        public IMachineConfigFile Generate(IControllerGenerationContext generationContext)
        {
            // Assumes IsGenerationRequired returned true; without an Eko reference this
            // dereferences null.
            string fileId = generationContext.Robot.RobotProperties.Eko.Id;
            IFilesCatalog filesCatalog = generationContext.GetFilesCatalog(generationContext.Robot);
            // A missing catalog and a missing file both throw FileNotFoundException.
            if (filesCatalog == null || !filesCatalog.Exists(fileId))
            {
                throw new FileNotFoundException("Could not find reference EKOData.xml file for generation.");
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
            // Unlike DampTab.bin, which goes under CONFIG:/User/Common/Mada, this file goes under
            // CONFIG:/Mada.
            return new KrcPath("CONFIG:/Mada/EKOData.xml");
        }
    }
}
