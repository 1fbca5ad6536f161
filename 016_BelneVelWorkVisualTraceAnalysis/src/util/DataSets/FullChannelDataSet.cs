using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter;

namespace BelneVel.WorkVisual.Trace.Analysis.util.DataSets
{
    /// <summary>
    /// The values of one channel as the oscilloscope view shows them: the channel data set with the
    /// trace and module it comes from, its line style, scaling and offsets, the visible index range
    /// and the math function curve drawn from it.
    /// </summary>
    public class FullChannelDataSet : ChannelDataSet
    {
        private byte[] selectedColor = new byte[4];

        /// <summary>
        /// Copies the values, header, markers, start time and time step of <paramref name="dataSet"/>.
        /// </summary>
        /// <param name="dataSet">Channel data set read from the trace.</param>
        public FullChannelDataSet(ChannelDataSet dataSet)
            : base(dataSet)
        {
            this.SelectedUnit = this.Unit.FirstOrDefault();
        }

        /// <summary>Gets the channel name of the header.</summary>
        public string ChannelName => this.ChannelHeader.ChannelName;

        /// <summary>Gets the units of the channel (a second one to choose for "°/s").</summary>
        public List<string> Unit => this.ChannelHeader.Unit;

        /// <summary>Gets or sets the unit the values are shown in.</summary>
        public string SelectedUnit { get; set; }

        /// <summary>Gets or sets the factor from the channel's unit to the selected unit.</summary>
        public double UnitScalingFactor { get; set; } = 1;

        /// <summary>Gets or sets the trace result name.</summary>
        public string TraceName { get; set; }

        /// <summary>Gets or sets the module name.</summary>
        public string ModuleName { get; set; }

        /// <summary>Gets or sets the start time of the trace as "time:nanoseconds".</summary>
        public string StartTimeExact { get; set; }

        /// <summary>Gets or sets whether the curve is shown.</summary>
        public bool Activated { get; set; } = true;

        /// <summary>Gets or sets the index of the curve among the plotter's charts (-1 before it is drawn).</summary>
        public int ChartIndex { get; set; } = -1;

        /// <summary>Gets or sets the colour of the curve.</summary>
        public Color SelectedColor
        {
            // Kept as ARGB bytes, so the data set also loads where no WPF assembly is present.
            get => Color.FromArgb(this.selectedColor[0], this.selectedColor[1], this.selectedColor[2], this.selectedColor[3]);
            set => this.selectedColor = new[] { value.A, value.R, value.G, value.B };
        }

        /// <summary>Gets or sets the line thickness.</summary>
        public double LineStrength { get; set; } = 1;

        /// <summary>Gets or sets the factor the values are drawn with.</summary>
        public double Scaling { get; set; } = 1;

        /// <summary>Gets or sets whether the points are marked.</summary>
        public bool RenderPoints { get; set; }

        /// <summary>Gets or sets whether the curve is drawn as stairs.</summary>
        public bool RenderStairs { get; set; }

        /// <summary>Gets or sets whether the root mean square of the visible values is shown.</summary>
        public bool DisplayRMS { get; set; }

        /// <summary>Gets or sets the shift of the curve along the time axis in ms.</summary>
        public double OffsetX { get; set; }

        /// <summary>Gets or sets the shift of the curve along the value axis.</summary>
        public double OffsetY { get; set; }

        /// <summary>Gets or sets the automatic scaling factor as text.</summary>
        public string AutoScaleFactor { get; set; }

        /// <summary>Gets or sets the mean the curve is moved by, as text.</summary>
        public string MoveFactor { get; set; }

        /// <summary>Gets or sets the math function drawn from this curve ("None" for none).</summary>
        public string MathFunc { get; set; } = "None";

        /// <summary>Gets or sets whether the curve of <see cref="MathFunc"/> is drawn.</summary>
        public bool MathFuncDrawn { get; set; }

        /// <summary>Gets or sets the curve this math function curve is drawn from (null for a channel).</summary>
        public FullChannelDataSet MathFuncParent { get; set; }

        /// <summary>Gets or sets the first visible value index.</summary>
        public int MinVisibleIndex { get; set; }

        /// <summary>Gets or sets the last visible value index.</summary>
        public int MaxVisibleIndex { get; set; }

        /// <summary>Gets or sets the smallest visible value as shown.</summary>
        public string MinValuePerGraph { get; set; }

        /// <summary>Gets or sets the largest visible value as shown.</summary>
        public string MaxValuePerGraph { get; set; }

        /// <summary>
        /// Index of the value at or before the time <paramref name="time"/> (ms on the time axis);
        /// outside the values it lies below 0 or beyond the last index.
        /// </summary>
        public int GetMinIndex(double time)
        {
            return (int)Math.Floor(this.ToIndex(time));
        }

        /// <summary>
        /// Index of the value at or after the time <paramref name="time"/> (ms on the time axis);
        /// outside the values it lies below 0 or beyond the last index.
        /// </summary>
        public int GetMaxIndex(double time)
        {
            return (int)Math.Ceiling(this.ToIndex(time));
        }

        /// <summary>Largest value between the times <paramref name="left"/> and <paramref name="right"/> (0 if none).</summary>
        public double GetMaximumVisibleValue(double left, double right)
        {
            var values = this.VisibleValues(left, right);
            return values.Count == 0 ? 0 : values.Max();
        }

        /// <summary>Smallest value between the times <paramref name="left"/> and <paramref name="right"/> (0 if none).</summary>
        public double GetMinimumVisibleValue(double left, double right)
        {
            var values = this.VisibleValues(left, right);
            return values.Count == 0 ? 0 : values.Min();
        }

        /// <summary>Root mean square of the values between the times <paramref name="left"/> and <paramref name="right"/> (0 if none).</summary>
        public float CalculateRootMeanSquare(double left, double right)
        {
            var values = this.VisibleValues(left, right);
            return values.Count == 0 ? 0 : (float)Math.Sqrt(values.Sum(value => value * value) / values.Count);
        }

        private double ToIndex(double time)
        {
            // The view draws value j at j * scaleFactor * 1000 + OffsetX.
            var step = this.scaleFactor * 1000;
            return step > 0 ? (time - this.OffsetX) / step : 0;
        }

        private List<double> VisibleValues(double left, double right)
        {
            var first = Math.Max(0, this.GetMinIndex(left));
            var last = Math.Min(this.Count - 1, this.GetMaxIndex(right));
            return last < first ? new List<double>() : this.GetRange(first, last - first + 1);
        }
    }
}
