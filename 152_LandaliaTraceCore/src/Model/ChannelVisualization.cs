/*
 * Describes how a channel's line is drawn: its thickness, which y axis it uses, and a color that
 * GetLineColor may pick from the plotted value. Simple always returns its one color; Ranges
 * derives from Simple and switches to a separate color when a value leaves its band.
 */
using System;
namespace Landalia.Trace.Core.Model;

public abstract class ChannelVisualization
{
    public double LineThickness { get; }
    public YAxisKind YAxis { get; }

    protected ChannelVisualization(double lineThickness, YAxisKind yAxis)
    {
        LineThickness = lineThickness;
        YAxis = yAxis;
    }

    public abstract Color GetLineColor(double value);

    public enum YAxisKind
    {
        Primary,
        Secondary,
    }

    public class Simple : ChannelVisualization
    {
        public Color LineColor { get; }

        public Simple(Color lineColor, double lineThickness, YAxisKind yAxis)
            : base(lineThickness, yAxis)
        {
            LineColor = lineColor;
        }

        public override Color GetLineColor(double value) => LineColor;
    }

    public class Ranges : Simple
    {
        public Range Upper { get; }
        public Range Lower { get; }

        public Ranges(Color lineColor, double lineThickness, YAxisKind yAxis, Range higher, Range lower)
            : base(lineColor, lineThickness, yAxis)
        {
            Upper = higher;
            Lower = lower;
        }

        /// <summary>
        /// The lower limit is tested first; with Lower.Limit -100 and Upper.Limit 100, -150 gives
        /// Lower.Color, 150 gives Upper.Color, and values on either limit keep LineColor.
        /// </summary>
        public override Color GetLineColor(double value)
        {
            if (value < Lower.Limit)
            {
                return Lower.Color;
            }
            else if (value > Upper.Limit)
            {
                return Upper.Color;
            }
            else
            {
                return LineColor;
            }
        }
    }

    /// <summary>
    /// Name and Index default to empty and 0.
    /// </summary>
    public record Color(byte Red, byte Green, byte Blue, string Name = "", int Index = 0)
    {
    }

    public record Range(double Limit, Color Color)
    {
    }
}
