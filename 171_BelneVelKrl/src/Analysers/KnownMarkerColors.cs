/*
 * Provides a fixed palette of WPF colours, one per kind of analyser marker, each getter returning
 * a predefined colour. Error, Warning, Information, Hint and Suggestion use the same colours as
 * the table in ResultInfos. NoMoreProblems is offered both as a Color and as a Brush.
 */
using System.Windows.Media;

namespace BelneVel.Krl.Analysers
{
    public class KnownMarkerColors
    {
        public static Color Error {
            get { return Colors.Red; }
        }

        public static Color Hint {
            get { return Colors.DeepSkyBlue; }
        }

        public static Color Information {
            get { return Colors.DodgerBlue; }
        }

        /// <summary>
        /// Orchid has no matching severity entry in ResultInfos.
        /// </summary>
        public static Color LightWarning {
            get { return Colors.Orchid; }
        }

        public static Color NoMoreProblems {
            get { return Colors.LimeGreen; }
        }

        public static Brush NoMoreProblemsBrush {
            get { return Brushes.LimeGreen; }
        }

        public static Color Suggestion {
            get { return Colors.ForestGreen; }
        }

        public static Color Warning {
            get { return Colors.DarkOrange; }
        }
    }
}
