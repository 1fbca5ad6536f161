/*
 * Chooses the parser for supply file text. It tries the next-generation format first and keeps
 * that result only if it produced a Modes collection. Otherwise it parses the same content again
 * with the older SupplyFile reader.
 */
using System;
using Landalia.MachineConfig.Files.SupplyFile;
using BelneVel.MadaConfiguration.Parsing.NextGeneration;

namespace BelneVel.MadaConfiguration.Parsing
{
    public static class SupplyFileFactory
    {
        public static ISupplyFile GetSupplyFile(string content, Version controllerVersion, string fileName)
        {
            var nextGenerationSupplyFile = NextGenerationSupplyFile.Read(content, controllerVersion, fileName);
            if (nextGenerationSupplyFile.Modes != null)
            {
                return nextGenerationSupplyFile;
            }

            return SupplyFile.Read(content, controllerVersion, fileName);
        }
    }
}
