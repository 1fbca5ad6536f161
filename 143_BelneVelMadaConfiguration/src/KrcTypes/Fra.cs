using System;

namespace BelneVel.MadaConfiguration.KrcTypes
{
    /// <summary>
    /// Coupling factor as Fraction
    /// </summary>
    [Serializable]
    public struct Fra
    {
        public int D { get; set; }
        public int N { get; set; }

        /// <summary>
        /// Brackets are stripped, and "/", ":" and "\" all separate numerator and denominator, e.g.
        /// "[1:3]" gives N=1, D=3. On failure the fraction stays 1/1. A denominator of 0 is
        /// accepted.
        /// </summary>
        public static bool TryParse(string value, out Fra fraction)
        {
            fraction = new Fra { D = 1, N = 1 };

            if (value == null)
            {
                return false;
            }

            value = value.Replace("[", string.Empty).Replace("]", string.Empty).Replace(@"/", @"\").Replace(@":", @"\");

            // Exactly two parts are required, so "1/2/3" or a lone "5" fails.
            string[] numbers = value.Split(new [] { '\\' });
            if (numbers.Length != 2)
            {
                return false;
            }

            if (!int.TryParse(numbers[0], out int n))
            {
                return false;
            }

            if (!int.TryParse(numbers[1], out int d))
            {
                return false;
            }

            fraction.N = n;
            fraction.D = d;

            return true;
        }

        public override string ToString()
        {
            // The text starts with a space, e.g. " N = 1, D = 3".
            return string.Format(" N = {0}, D = {1}", this.N, this.D);
        }
    }

    /// <summary>
    /// Describes an axis coupling as the Landalia's definition.
    /// i.e Driv_1 = (1/3)*Drive_2
    /// </summary>
    public struct AxisCoupling
    {
        /// <summary>
        /// Index of the first axis
        /// </summary>
        public int AxisIndex1 { get; set; }
        /// <summary>
        /// Index of the second axis
        /// </summary>
        public int AxisIndex2 { get; set; }

        /// <summary>
        /// The factor that couples the two axis
        /// I.e Driv_1 = (1/3)*Drive_2  => Fra(1,3)
        /// </summary>
        public Fra CouplingFactor { get; set; }
    }
}
