/*
 * Maps analyser result severities to WPF display attributes: a colour, a brush, a priority and a
 * line thickness. ResultInfos holds one shared static ResultInfo per AnalyserResultType. GetInfo
 * tests flags in a fixed order: Error, Warning, Information, Suggestion, None, Unused. A combined
 * value therefore resolves to the first flag that matches, and a value matching none falls back to
 * Error.
 */
using System;
using System.Windows.Media;

namespace BelneVel.Krl2.Analysers
{
    /// <summary>
    /// GetInfo hands out the same static instances to every caller, so setting a property on a
    /// returned ResultInfo changes it for all later callers.
    /// </summary>
    public class ResultInfo
    {
        public ResultInfo(AnalyserResultType type)
        {
            Type = type;
        }
        public Brush Brush { get; set; }
        public Color Color { get; set; }
        public int Priority { get; set; }
        public double Thickness { get; set; }
        public AnalyserResultType Type { get; set; }
    }

    public class ResultInfos
    {
        /// <summary>
        /// The priorities rank the types as Error 100000, Warning 10000, Unused 101, Information
        /// 100, Suggestion 1 and None 0.
        /// </summary>
        private static readonly ResultInfo Error = new ResultInfo(
            AnalyserResultType.Error)
        {
            Color = Colors.Red,
            Brush = Brushes.Red,
            Priority = 100000,
            Thickness = 1.0
        };
        private static readonly ResultInfo Information = new ResultInfo(
            AnalyserResultType.Information)
        {
            Color = Colors.DodgerBlue,
            Brush = Brushes.DodgerBlue,
            Priority = 100,
            Thickness = 0.7
        };
        private static readonly ResultInfo None = new ResultInfo(
            AnalyserResultType.None)
        {
            Color = Colors.Transparent,
            Brush = Brushes.Transparent,
            Priority = 0,
            Thickness = 0.1
        };
        private static readonly ResultInfo Suggestion = new ResultInfo(
            AnalyserResultType.Suggestion)
        {
            Color = Colors.ForestGreen,
            Brush = Brushes.ForestGreen,
            Priority = 1,
            Thickness = 0.5
        };
        private static readonly ResultInfo Unused = new ResultInfo(
            AnalyserResultType.Unused)
        {
            Color = Colors.Transparent,
            Brush = Brushes.Transparent,
            Priority = 101,
            Thickness = 0.5
        };
        private static readonly ResultInfo Warning = new ResultInfo(
            AnalyserResultType.Warning)
        {
            Color = Colors.DarkOrange,
            Brush = Brushes.DarkOrange,
            Priority = 10000,
            Thickness = 0.9
        };

        public static ResultInfo GetInfo(AnalyserResultType resultType)
        {
            // Each test requires every bit of the flag to be present, so Warning | Unused passes
            // the Warning test and returns Warning.
            if ((resultType & AnalyserResultType.Error) == AnalyserResultType.Error)
            {
                return Error;
            }

            if ((resultType & AnalyserResultType.Warning) == AnalyserResultType.Warning)
            {
                return Warning;
            }

            if ((resultType & AnalyserResultType.Information) == AnalyserResultType.Information)
            {
                return Information;
            }

            if ((resultType & AnalyserResultType.Suggestion) == AnalyserResultType.Suggestion)
            {
                return Suggestion;
            }

            if ((resultType & AnalyserResultType.None) == AnalyserResultType.None)
            {
                return None;
            }
            if ((resultType & AnalyserResultType.Unused) == AnalyserResultType.Unused)
            {
                return Unused;
            }

            // Reached only when no earlier test matched.
            return Error;
        }
    }

}
