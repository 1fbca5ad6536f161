using System.Globalization;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// A data structure for representing a frame within the application.
    /// </summary>
    public struct ScriptingFrame
    {
        /// <summary>
        /// The parameter order is x, y, z, a, b, c, while the assignments are written a first; the
        /// order of assignment has no effect.
        /// </summary>
        public ScriptingFrame(double x, double y, double z, double a, double b, double c)
        {
            this.A = a;
            this.B = b;
            this.C = c;
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        /// <summary>
        /// Gets a zero frame.
        /// </summary>
        public static ScriptingFrame Zero => new ScriptingFrame();

        /// <summary>
        /// The A coordinate
        /// </summary>
        public double A { get; set; }

        /// <summary>
        /// The B coordinate
        /// </summary>
        public double B { get; set; }

        /// <summary>
        /// The C coordinate
        /// </summary>
        public double C { get; set; }

        /// <summary>
        /// The X coordinate
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// The Y coordinate
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// The Z coordinate
        /// </summary>
        public double Z { get; set; }

        /// <summary>
        /// The parameterless overload always formats with the invariant culture, for example
        /// "X=1.5, Y=0, Z=0, A=0, B=0, C=0".
        /// </summary>
        public override string ToString()
        {
            return this.ToString(CultureInfo.InvariantCulture);
        }

        public string ToString(CultureInfo cultureInfo)
        {
            // A null culture falls back to invariant formatting instead of throwing.
            if (cultureInfo == null)
            {
                return this.ToString();
            }

            // When the culture uses a comma as decimal separator, values are split by ";" so that
            // "X=1,5; Y=2" stays readable; otherwise "," is used.
            var separator = cultureInfo.NumberFormat.NumberDecimalSeparator == "," ? ";" : ",";
            return string.Format(cultureInfo.NumberFormat, "X={0}{6} Y={1}{6} Z={2}{6} A={3}{6} B={4}{6} C={5}", X, Y, Z, A, B, C, separator);
        }
    }
}
