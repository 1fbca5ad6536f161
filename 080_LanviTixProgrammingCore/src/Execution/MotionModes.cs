/*
 * Defines four motion-mode names and turns the controller's reported mode bitmask into the
 * matching list of names. When the query fails, it returns a caller-supplied fallback list
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using TelveVo.Create3D.Rrs.Landalia;

namespace LanviTix.ProgrammingCore.Execution
{
    public static class MotionModes
    {
        public static readonly string Standard = "STANDARD";
        public static readonly string Dynamic = "DYNAMIC";
        public static readonly string Path = "PATH";
        public static readonly string Eco = "ECO";

        /// <summary>
        /// Lists the modes in the same order as their bit positions in the controller's mask.
        /// </summary>
        public static readonly IReadOnlyList<string> All = new List<string>
        {
            Standard,
            Dynamic,
            Path,
            Eco
        };

        public static IReadOnlyList<string> GetSupportedMotionModes(
            IRrsLandaliaMotionController rrsLandaliaMotionController,
            System.Func<IReadOnlyList<string>> fallbackValue)
        {
            if (!rrsLandaliaMotionController.GetAvailableMotionModes(
                out _,
                out int modes))
            {
                // The fallback delegate runs only when the controller query fails, so it is
                // evaluated lazily.
                return fallbackValue();
            }

            // Only the low byte of modes is kept, and bits 0 to 3 map to Standard, Dynamic, Path
            // and Eco. For example, modes = 5 (binary 0101) yields Standard and Path, and higher
            // bits are ignored.
            var bits = new BitArray(new[] { (byte)modes });

            var golden = new List<string>();
            if (bits[0])
            {
                golden.Add(Standard);
            }

            if (bits[1])
            {
                golden.Add(Dynamic);
            }

            if (bits[2])
            {
                golden.Add(Path);
            }

            if (bits[3])
            {
                golden.Add(Eco);
            }

            return golden;
        }
    }
}
