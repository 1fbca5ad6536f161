/*
 * Chooses the supply file format. A file whose XML has a SupplyModes element is returned as a
 * SupplyFile, and any other file is reopened as a LegacySupplyFile from its full path.
 */
using System;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.SupplyFile
{
    internal static class SupplyFileFactory
    {
        public static ISupplyFile GetSupplyFile(IFileInfo file)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));

            SupplyFile supplyFile = new SupplyFile(file);
            if (supplyFile.Modes != null)
            {
                return supplyFile;
            }

            return new LegacySupplyFile(file.FullName);
        }
    }
}
