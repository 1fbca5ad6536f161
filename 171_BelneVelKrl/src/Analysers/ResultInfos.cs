/*
 * Builds, once in the static constructor, a table that maps each of the six severities to its
 * ResultInfo. Priority drops from 100000 for Error through 10000, 100, 10 and 1 down to 0 for
 * None, and thickness shrinks from 1.0 to 0.1 in the same order. GetInfo indexes the table
 * directly, so a severity value that was not added throws KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace BelneVel.Krl.Analysers
{
    public class ResultInfos
    {
        /// <summary>
        /// Shared by all callers. GetInfo returns these same ResultInfo instances, and their
        /// properties are settable, so a change made through one caller is seen by every other
        /// caller.
        /// </summary>
        private static readonly Dictionary<AnalyserResultType, ResultInfo> Infos;

        static ResultInfos()
        {
            Infos = new Dictionary<AnalyserResultType, ResultInfo>();

            Infos.Add(AnalyserResultType.Error,
                new ResultInfo(AnalyserResultType.Error)
                {
                    Color = Colors.Red,
                    Brush = Brushes.Red,
                    Priority = 100000,
                    Thickness = 1d
                });

            Infos.Add(AnalyserResultType.Warning,
                new ResultInfo(AnalyserResultType.Warning)
                {
                    Color = Colors.DarkOrange,
                    Brush = Brushes.DarkOrange,
                    Priority = 10000,
                    Thickness = 0.9d
                });

            Infos.Add(AnalyserResultType.Information,
                new ResultInfo(AnalyserResultType.Information)
                {
                    Color = Colors.DodgerBlue,
                    Brush = Brushes.DodgerBlue,
                    Priority = 100,
                    Thickness = 0.7d
                });

            Infos.Add(AnalyserResultType.Hint,
                new ResultInfo(AnalyserResultType.Hint)
                {
                    Color = Colors.DeepSkyBlue,
                    Brush = Brushes.DeepSkyBlue,
                    Priority = 10,
                    Thickness = 0.6d
                });

            Infos.Add(AnalyserResultType.Suggestion,
                new ResultInfo(AnalyserResultType.Suggestion)
                {
                    Color = Colors.ForestGreen,
                    Brush = Brushes.ForestGreen,
                    Priority = 1,
                    Thickness = 0.5d
                });

            // None is drawn transparent with priority 0, so it leaves no visible mark.
            Infos.Add(AnalyserResultType.None,
                new ResultInfo(AnalyserResultType.None)
                {
                    Color = Colors.Transparent,
                    Brush = Brushes.Transparent,
                    Priority = 0,
                    Thickness = 0.1d
                });

        }

        public static ResultInfo GetInfo(AnalyserResultType resultType)
        {
            return Infos[resultType];
        }

    }
}
