/*
 * Maps each result severity to a fixed WPF color for markers, with a matching brush for the state
 * in which no problems remain.
 */
using System.Windows.Media;

namespace BelneVel.Krl2.Analysers
{
    public class KnownMarkerColors
    {
        public static Color Error => Colors.Red;

        public static Color Hint => Colors.DeepSkyBlue;

        public static Color Information => Colors.DodgerBlue;

        public static Color LightWarning => Colors.Orchid;

        public static Color NoMoreProblems => Colors.LimeGreen;

        public static Brush NoMoreProblemsBrush => Brushes.LimeGreen;

        public static Color Suggestion => Colors.ForestGreen;

        public static Color Warning => Colors.DarkOrange;
    }
}
