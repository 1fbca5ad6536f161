/*
 * Tests two doubles for equality within a few units of rounding error, scaled to their size.
 */
namespace Landalia.MachineConfig.Tools
{
    using System;

    public static class DoubleUtil
    {
        internal const double DblEpsilon = 2.2204460492503131E-16;

        public static bool AreClose(double value1, double value2)
        {
            if (value1 == value2)
            {
                return true;
            }
            // Example: for 1 and 1.000000000000001 the tolerance 12×2.22e-16≈2.7e-15 exceeds the
            // 1e-15 gap, giving true.
            double tolerance = (Math.Abs(value1) + Math.Abs(value2) + 10.0) * DblEpsilon;
            double difference = value1 - value2;
            return -tolerance < difference && tolerance > difference;
        }
    }
}
