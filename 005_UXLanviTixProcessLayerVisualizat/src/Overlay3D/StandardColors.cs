/*
 * Shared WPF colors for the path overlay: line, arc and invalid-arc segments, plain paths and
 * splines.
 */
using System.Windows.Media;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D
{
    public static class StandardColors
    {
        public static readonly Color Lin = Color.FromRgb(105, 192, 241);
        public static readonly Color Circ = Brushes.Coral.Color;
        public static readonly Color CircInvalid = Color.FromRgb(255, 0, 0);
        public static readonly Color Point = Brushes.Black.Color;
        public static readonly Color Curve = Brushes.LightGray.Color;
        public static readonly Color Path = Color.FromRgb(251, 36, 226);
        /// <summary>
        /// Spline takes Path's value during static initialization, which works only because Path is
        /// declared above it.
        /// </summary>
        public static readonly Color Spline = Path;
        public static readonly Color Invalid = Brushes.Red.Color;
    }
}
