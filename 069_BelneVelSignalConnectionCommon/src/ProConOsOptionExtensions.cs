using System;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Which controller options are soft PLC (ProConOS) options.
    /// </summary>
    public static class ProConOsOptionExtensions
    {
        /// <summary>
        /// True for an option identifier that starts with "PROCONOS" or "LANDALIA.PLC" (any case).
        /// </summary>
        public static bool IsProConOSIdentifier(this string identifier)
        {
            return identifier != null
                && (identifier.StartsWith("PROCONOS", StringComparison.OrdinalIgnoreCase)
                    || identifier.StartsWith("LANDALIA.PLC", StringComparison.OrdinalIgnoreCase));
        }
    }
}
