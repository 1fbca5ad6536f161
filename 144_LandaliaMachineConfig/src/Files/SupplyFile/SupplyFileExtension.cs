/*
 * Resolves the servo file name for either kind of supply file by dispatching on the runtime type
 * of an ISupplyFile.
 */
using System;
using System.Linq;

namespace Landalia.MachineConfig.Files.SupplyFile
{
    internal static class SupplyFileExtension
    {
        public static string GetSupplyServoFile(this ISupplyFile supplyFile)
        {
            if (supplyFile == null)
                throw new ArgumentNullException(nameof(supplyFile));

            // The pattern variables' static types select the type-specific overloads, so these
            // calls do not come back into this method. Any other ISupplyFile type ends in
            // ArgumentOutOfRangeException.
            if (supplyFile is LegacySupplyFile legacySupplyFile)
            {
                return legacySupplyFile.GetSupplyServoFile();
            }

            if (supplyFile is SupplyFile suppyFileSuppyFile)
            {
                return suppyFileSuppyFile.GetSupplyServoFile();
            }

            throw new ArgumentOutOfRangeException(nameof(supplyFile));
        }

        public static string GetSupplyServoFile(this SupplyFile supplyFile)
        {
            if (supplyFile == null)
                throw new ArgumentNullException(nameof(supplyFile));

            // Modes is not null-checked here; SupplyFileFactory only returns a SupplyFile whose
            // Modes is set. With no SupplyMode children, FirstOrDefault gives null and the result
            // is null.
            return supplyFile.Modes.Modes.FirstOrDefault()?.Config.ServoFile;
        }

        public static string GetSupplyServoFile(this LegacySupplyFile supplyFile)
        {
            if (supplyFile == null)
                throw new ArgumentNullException(nameof(supplyFile));

            return supplyFile.SupplyServoFile;
        }
    }
}
