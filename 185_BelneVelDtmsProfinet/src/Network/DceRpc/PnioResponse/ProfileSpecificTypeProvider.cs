/*
 * Maps a profile-specific type ID to its name followed by the four-digit hex value, so 3 gives
 * "IO-Module (0x0003)". An ID of 0 gives an empty string, and an ID not in the table gives only
 * the hex, such as "0x0007".
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    using System.Collections.Generic;

    public static class ProfileSpecificTypeProvider
    {
        private const string HexPrefix = "0x";

        private static readonly Dictionary<ushort, string> Profiles =
            new Dictionary<ushort, string>
            {
                { 0x0001, "Standard Controller" },
                { 0x0002, "PC-based Station" },
                { 0x0003, "IO-Module" },
                { 0x0004, "Communication Module" },
                { 0x0005, "Interface Module" },
                { 0x0006, "Active Network Infrastructure Component" }
            };

        public static string GetProfileSpecificName(ushort id)
        {
            if (id == 0)
            {
                return string.Empty;
            }

            return Profiles.TryGetValue(id, out string name) ? $"{name} ({HexPrefix}{id:X4})" : $"{HexPrefix}{id:X4}";
        }
    }
}
