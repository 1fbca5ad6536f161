/*
 * Bit helpers for IndentationType values, used for classifying and pairing indentation nodes.
 */
namespace BelneVel.Editors.Krl
{
    internal static class IndentationTypeExtensions
    {
        public static bool HasFlagFast(this IndentationType value, IndentationType flag)
        {
            // True when any bit of flag is set, so a zero flag always gives false.
            return (value & flag) != 0;
        }

        public static IndentationType RemoveIncreaseAndDecrease(this IndentationType value)
        {
            // Clears both direction bits, leaving the block kind for partner matching.
            return value & ~IndentationType.IncreasesIndent & ~IndentationType.DecreasesIndent;
        }
    }
}
