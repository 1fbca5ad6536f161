/*
 * Tolerance-based equality for doubles and nullable doubles.
 */
using System;

namespace LanviTix.Utils.Utilities
{
    public static class NumericExtensions
    {
        /// <summary>
        /// The test is strictly less than delta: 1.0 and 1.05 with delta 0.1 give true, while a
        /// delta of 0 never matches.
        /// </summary>
        public static bool Equals(this double first, double second, double delta) => Math.Abs(first - second) < delta;
        public static bool Equals(this double? first, double? second, double delta)
        {
            // Two nulls count as equal; one null against a value does not.
            if ((!first.HasValue) && (!second.HasValue))
            {
                return true;
            }

            if ((!first.HasValue) || (!second.HasValue))
            {
                return false;
            }

            return (first.Value).Equals(second.Value, delta);
        }
    }
}
