/*
 * Hands out distinct line colors from a fixed pool of fifteen and takes them back again. The free
 * list is built lazily from the pool, sorted by green, then blue, then red. GetFreeColor takes its
 * first entry, so colors come out in that order. Freed pool colors are sorted back in. Once the
 * pool is empty, random colors are produced instead, and these are never taken back. The free list
 * is static and shared by every caller.
 */
namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;

    public static class ColorManager
    {
        private static readonly List<Color> availableColors = new List<Color>
                                                                  {
                                                                      Colors.Red,
                                                                      Colors.Blue,
                                                                      Colors.Green,
                                                                      Colors.Yellow,
                                                                      Colors.Brown,
                                                                      Colors.Orange,
                                                                      Colors.Violet,
                                                                      Colors.Navy,
                                                                      Colors.LightBlue,
                                                                      Colors.Purple,
                                                                      Colors.Wheat,
                                                                      Colors.MediumPurple,
                                                                      Colors.Lime,
                                                                      Colors.PaleGreen,
                                                                      Colors.Firebrick
                                                                  };

        private static readonly Random rand = new Random(DateTime.Now.Millisecond);

        /// <summary>
        /// Null until the first call to GetFreeColor, FreeColor, ChangeColor or ResetColors. Before
        /// then FreeColors returns null; afterwards it exposes the live list.
        /// </summary>
        private static List<Color> freeColors;

        public static List<Color> FreeColors => freeColors;

        /// <summary>
        /// Returns false only for default(Color), where all four channels are zero. Any other value
        /// counts as set, including a transparent color with some RGB.
        /// </summary>
        public static bool ColorInitialized(Color c)
        {
            if (c.A == 0 && c.B == 0 && c.G == 0 && c.R == 0)
            {
                return false;
            }

            return true;
        }

        public static Color GetDarkerColor(Color reference)
        {
            // Each channel drops by 80, with a floor of 1. For example, R 200 becomes 120 and R 60
            // becomes 1. FromRgb makes the result fully opaque.
            var r = reference.R - 80 > 0 ? (byte)(reference.R - 80) : (byte)1;
            var g = reference.G - 80 > 0 ? (byte)(reference.G - 80) : (byte)1;
            var b = reference.B - 80 > 0 ? (byte)(reference.B - 80) : (byte)1;

            return Color.FromRgb(r, g, b);
        }

        public static SolidColorBrush GetDarkerColor(SolidColorBrush reference)
        {
            var color = new SolidColorBrush();
            // Each channel rises by 50, capped at 254. For example, R 100 becomes 150 and R 230
            // becomes 254. The result is fully opaque whatever the input brush's alpha was.
            var red = reference.Color.R + 50 < 255 ? (byte)(reference.Color.R + 50) : (byte)254;
            var green = reference.Color.G + 50 < 255 ? (byte)(reference.Color.G + 50) : (byte)254;
            var blue = reference.Color.B + 50 < 255 ? (byte)(reference.Color.B + 50) : (byte)254;
            color.Color = Color.FromRgb(red, green, blue);
            return color;
        }

        public static SolidColorBrush GetLighterColor(SolidColorBrush reference)
        {
            var color = new SolidColorBrush();
            // Each channel drops by 50, with a floor of 1. For example, R 100 becomes 50 and R 40
            // becomes 1.
            var red = reference.Color.R - 50 > 0 ? (byte)(reference.Color.R - 50) : (byte)1;
            var green = reference.Color.G - 50 > 0 ? (byte)(reference.Color.G - 50) : (byte)1;
            var blue = reference.Color.B - 50 > 0 ? (byte)(reference.Color.B - 50) : (byte)1;
            color.Color = Color.FromRgb(red, green, blue);
            return color;
        }

        public static Color GetFreeColor()
        {
            if (freeColors == null)
            {
                freeColors = SortColorsByGBR(availableColors);
            }

            // rand.Next(1, 255) yields 1 to 254, so a generated channel is never 0 or 255.
            if (freeColors.Count == 0)
            {
                // there are no more free colors in the predefined list, so we generate a random color by ourselves.
                return Color.FromRgb(
                    (byte)rand.Next(1, 255),
                    (byte)rand.Next(1, 255),
                    (byte)rand.Next(1, 255));
            }

            // The head of the sorted list has the lowest green, so on a fresh list the first color
            // handed out is Red, which has G 0 and B 0.
            var returnColor = freeColors[0];
            freeColors.RemoveAt(0);
            return returnColor;
        }

        public static void FreeColor(Color color)
        {
            if (freeColors == null)
            {
                freeColors = SortColorsByGBR(availableColors);
            }

            // Only pool colors that are not already free are taken back. A double free therefore
            // adds no duplicate, and a random color is dropped. Re-sorting keeps GetFreeColor
            // handing colors out in the fixed order.
            if (!freeColors.Contains(color) && availableColors.Contains(color))
            {
                freeColors.Add(color);
                freeColors = SortColorsByGBR(freeColors);
            }
        }

        /// <summary>
        /// Claims newColor if it is still free, then releases oldColor under FreeColor's rules. The
        /// claim happens first, so when both are the same pool color it ends up free again.
        /// </summary>
        public static void ChangeColor(Color oldColor, Color newColor)
        {
            if (freeColors == null)
            {
                freeColors = SortColorsByGBR(availableColors);
            }

            if (freeColors.Contains(newColor))
            {
                freeColors.Remove(newColor);
            }

            FreeColor(oldColor);
        }

        /// <summary>
        /// Makes every pool color free again. Colors already in use are not tracked, so they can be
        /// handed out a second time.
        /// </summary>
        public static void ResetColors()
        {
            freeColors = SortColorsByGBR(availableColors);
        }

        /// <summary>
        /// Sorts ascending by green, then blue, then red into a new list, leaving the input
        /// unchanged. This is why availableColors keeps its declared order.
        /// </summary>
        private static List<Color> SortColorsByGBR(IEnumerable<Color> colors)
        {
            return colors.OrderBy(green => green.G).ThenBy(blue => blue.B).ThenBy(red => red.R).ToList();
        }
    }
}
