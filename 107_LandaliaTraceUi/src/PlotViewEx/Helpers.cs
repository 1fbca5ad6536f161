/*
 * Extension methods that compare doubles within a tolerance instead of exactly.
 */
using System;

namespace Landalia.Trace.Ui.PlotViewEx
{
    static class Helpers
    {
        private static double defaultThreshold = 1e-4;

        public static bool Equals(this double left, double right)
        {
            return Helpers.Equals(left, right, Helpers.defaultThreshold);
        }

        public static bool Equals(this double left, double right, double threshold)
        {
            // Uses a strict less-than, so a difference exactly equal to the threshold counts as
            // unequal, and a threshold of zero or less makes every pair unequal.
            return Math.Abs(left - right) < threshold;
        }
    }
}
