/*
 * Formats a mask's 1-based bit positions as joined text. Value 5 gives "1_3" and "R1_R3"; an empty
 * mask gives "" and "R".
 */
using System.Linq;

namespace Landalia.TechnologyCore.Utils
{
    public static class KrlBitMaskExtensions
    {
        public static string ToFoldSyntax(this KrlBitMask bitMask)
        {
            return string.Join("_", bitMask.GetBitIndexes());
        }

        public static string ToCoopRobotsSyntax(this KrlBitMask bitMask)
        {
            return "R" + string.Join("_R", bitMask.GetBitIndexes());
        }
    }
}
