/*
 * Maps a MADA name hint to a catalog name: a hint starting with DKP_400_V, in any case, becomes
 * DKP-400_1_40A, and anything else, blank included, gives null.
 */
using System;

namespace LanviTix.ObjectStoreMagic.SimObjectsHelpers
{
    internal static class WorkVisualCatalogMapper
    {
        public static string GetMappedMadaName(string hintMadaName)
        {
            if (string.IsNullOrWhiteSpace(hintMadaName))
                return null;

            if (hintMadaName.StartsWith("DKP_400_V", StringComparison.OrdinalIgnoreCase))
                return "DKP-400_1_40A";

            return null;
        }
    }
}
