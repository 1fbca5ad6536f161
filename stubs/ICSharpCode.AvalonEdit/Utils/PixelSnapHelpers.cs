// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Windows;
using System.Windows.Media;

namespace ICSharpCode.AvalonEdit.Utils
{
    /// <summary>Helpers that snap drawing coordinates to device pixels.</summary>
    public static class PixelSnapHelpers
    {
        /// <summary>The size of one device pixel in the visual's coordinates (one unit when the visual is not shown).</summary>
        public static Size GetPixelSize(Visual visual)
        {
            if (visual == null)
            {
                throw new ArgumentNullException(nameof(visual));
            }

            var source = PresentationSource.FromVisual(visual);
            if (source?.CompositionTarget != null)
            {
                Matrix matrix = source.CompositionTarget.TransformFromDevice;
                return new Size(matrix.M11, matrix.M22);
            }

            return new Size(1, 1);
        }

        /// <summary>Rounds the value to the nearest multiple of the pixel size.</summary>
        public static double Round(double value, double pixelSize)
        {
            return pixelSize * Math.Round(value / pixelSize, MidpointRounding.AwayFromZero);
        }
    }
}
