namespace BelneVel.CoreUtil.Misc
{
    using System;

    public static class DoubleUtil
    {
        private const double Epsilon = 2.2204460492503131e-016;

        /// <summary>
        /// True when the two values are equal within the precision of double.
        /// </summary>
        public static bool AreClose(double value1, double value2)
        {
            if (value1 == value2)
            {
                return true;
            }

            var tolerance = (Math.Abs(value1) + Math.Abs(value2) + 10.0) * Epsilon;
            var delta = value1 - value2;
            return -tolerance < delta && tolerance > delta;
        }
    }
}
