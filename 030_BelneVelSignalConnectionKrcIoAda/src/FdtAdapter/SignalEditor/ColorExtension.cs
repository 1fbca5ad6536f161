namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
    using System.Drawing;

    /// <summary>
    /// Provides some extension methods for the Color struct.
    /// </summary>
    public static class ColorExtension
    {
        /// <summary>
        /// Computes a faded version of the specified color value if desired.
        /// </summary>
        /// <param name="baseColor">The base color.</param>
        /// <param name="faded">If set to true, the color value will be faded.</param>
        /// <returns>Returns the possibly faded color value.</returns>
        public static Color BrightenIf(this Color baseColor, bool faded)
        {
            if (!faded)
            {
                return baseColor;
            }

            // Alpha is kept; only the RGB values move toward white.
            return Color.FromArgb(baseColor.A, BrightenComponent(baseColor.R), BrightenComponent(baseColor.G), BrightenComponent(baseColor.B));
        }

        /// <summary>
        /// Computes a faded version of the specified color byte value.
        /// </summary>
        /// <param name="value">The color value.</param>
        /// <returns>Returns the faded color value.</returns>
        private static int BrightenComponent(byte value)
        {
            // Keeps 40% of the distance to white. For example, 0 becomes 153, 100 becomes 193, and
            // 255 stays 255.
            return 255 - ((255 - value) * 4 / 10);
        }
    }
}
