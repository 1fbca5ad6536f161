/*
 * A four-by-four set of nullable coefficients for the low-load stiffness polynomial, compared by
 * value. Null yields a fresh all-null instance, and Equals matches two instances only when all
 * sixteen pairs agree. RobcorDat uses that comparison to return no object when none of the
 * coefficients was read.
 */
namespace Landalia.MachineConfig.Files.Robcor
{
    public class PolynomialCoefficients
    {
        /// <summary>
        /// A new all-null instance is created on every access, so changing one returned instance
        /// never affects the next.
        /// </summary>
        public static PolynomialCoefficients Null
        {
            get
            {
                return new PolynomialCoefficients
                {
                    P11 = default(double?),
                    P21 = default(double?),
                    P31 = default(double?),
                    P41 = default(double?),
                    P12 = default(double?),
                    P22 = default(double?),
                    P32 = default(double?),
                    P42 = default(double?),
                    P13 = default(double?),
                    P23 = default(double?),
                    P33 = default(double?),
                    P43 = default(double?),
                    P14 = default(double?),
                    P24 = default(double?),
                    P34 = default(double?),
                    P44 = default(double?),
                };
            }
        }

        /// <summary>
        /// RobcorDat fills P11, P21, P31 and P41 from consecutive elements, so the first digit
        /// varies fastest.
        /// </summary>
        public double? P11 { get; set; }
        public double? P12 { get; set; }
        public double? P13 { get; set; }
        public double? P14 { get; set; }
        public double? P21 { get; set; }
        public double? P22 { get; set; }
        public double? P23 { get; set; }
        public double? P24 { get; set; }
        public double? P31 { get; set; }
        public double? P32 { get; set; }
        public double? P33 { get; set; }
        public double? P34 { get; set; }
        public double? P41 { get; set; }
        public double? P42 { get; set; }
        public double? P43 { get; set; }
        public double? P44 { get; set; }

        public override bool Equals(object obj)
        {
            PolynomialCoefficients polyObj = obj as PolynomialCoefficients;
            // A null argument or an object of another type gives false.
            if (polyObj == null)
            {
                return false;
            }

            // Each pair uses Nullable<double> equality: two nulls are equal, null and a number are
            // not, and numbers compare by value. For example, P11 null against P11 0 makes the
            // whole result false.
            return this.P11.Equals(polyObj.P11) &&
                this.P12.Equals(polyObj.P12) &&
                this.P13.Equals(polyObj.P13) &&
                this.P14.Equals(polyObj.P14) &&
                this.P21.Equals(polyObj.P21) &&
                this.P22.Equals(polyObj.P22) &&
                this.P23.Equals(polyObj.P23) &&
                this.P24.Equals(polyObj.P24) &&
                this.P31.Equals(polyObj.P31) &&
                this.P32.Equals(polyObj.P32) &&
                this.P33.Equals(polyObj.P33) &&
                this.P34.Equals(polyObj.P34) &&
                this.P41.Equals(polyObj.P41) &&
                this.P42.Equals(polyObj.P42) &&
                this.P43.Equals(polyObj.P43) &&
                this.P44.Equals(polyObj.P44);
        }
    }
}
