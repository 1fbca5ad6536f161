/*
 * Supplies the robot's StiffTab binary, but only when the robot properties reference one. Generate
 * checks that the referenced id exists in the robot's files catalog, throwing
 * FileNotFoundException if the catalog or entry is missing. It returns a BinFile that opens the
 * catalog entry only when written. The target path is fixed regardless of context.
 */
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Io;
using System.IO;

namespace Landalia.MachineConfig.Generators {
    sealed class StiffTabGenerator : IMachineConfigFileGenerator {
        public bool IsGenerationRequired(IControllerGenerationContext generationContext) {
            return generationContext.Robot.RobotProperties.StiffTab != null;
        }

        public IMachineConfigFile Generate(IControllerGenerationContext generationContext) {
            var fileId = generationContext.Robot.RobotProperties.StiffTab.Id;
            var filesCatalog = generationContext.GetFilesCatalog(generationContext.Robot);
            if (filesCatalog == null || !filesCatalog.Exists(fileId)) {
                throw new FileNotFoundException("Could not find reference StiffTab.bin file for generation.");
            }
            // The lambda captures the catalog and id, so the entry is reopened on every WriteTo
            // rather than now.
            return new BinFile(() => filesCatalog.Open(fileId));
        }

        public KrcPath GetKrcPath(IControllerGenerationContext generationContext) {
            return new KrcPath("CONFIG:/User/Common/Mada/StiffTab.bin");
        }
    }
}
