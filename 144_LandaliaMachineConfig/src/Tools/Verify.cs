/*
 * Guards one-based axis numbers: zero or negative values throw ArgumentOutOfRangeException, and
 * any positive value passes with no upper bound.
 */
using System;

namespace Landalia.MachineConfig.Tools
{
    internal static class Verify
    {
        public static void AxisNumberInRange(int axisNumber)
        {
            if (axisNumber <= 0)
                throw new ArgumentOutOfRangeException("axisNumber", "Axis number is out of range. The axis number starts with 1.");
        }
    }
}
