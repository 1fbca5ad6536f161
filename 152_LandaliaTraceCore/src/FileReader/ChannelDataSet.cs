/*
 * Holds one channel's samples as a list of doubles, together with its ChannelHeader, a scale
 * factor parsed from that header, marker positions and a start time. The ScaleFactor setter writes
 * the new value back into the header as text, so the two stay in step. Multiply rescales the
 * stored samples in place and does not change the factor.
 */
using System.Collections.Generic;

namespace Landalia.Trace.Core.FileReader
{
    public class ChannelDataSet : List<double>
    {
        private double scaleFactor;

        /// <summary>
        /// The header's ScalingFactor must be a number with '.' as decimal separator; otherwise
        /// double.Parse throws and no instance is returned.
        /// </summary>
        public ChannelDataSet(List<double> data, ChannelHeader header)
        {
            ChannelHeader = header;
            scaleFactor = 1.0;
            Clear();
            AddRange(data);
            scaleFactor = double.Parse(header.ScalingFactor, Constants.NumberFormat);
        }

        public ChannelDataSet(ChannelHeader header)
        {
            ChannelHeader = header;
            scaleFactor = 1.0;
            Clear();
            scaleFactor = double.Parse(header.ScalingFactor, Constants.NumberFormat);
        }

        public ChannelHeader ChannelHeader { get; private set; }

        public List<int> Markers { get; } = new List<int>();

        public long StartTime { get; set; }

        public double ScaleFactor
        {
            get => scaleFactor;
            set
            {
                scaleFactor = value;
                ChannelHeader.ScalingFactor = scaleFactor.ToString(Constants.NumberFormat);
            }
        }

        /// <summary>
        /// Multiplies all channel values by factor.
        /// </summary>
        /// <param name="factor">The factor.</param>
        public void Multiply(double factor)
        {
            for (var i = 0; i < Count; i++)
            {
                this[i] = this[i] * factor;
            }
        }

        /// <summary>
        /// Sets the unit of the channel
        /// </summary>
        /// <param name="unit">The unit</param>
        public void SetUnit(string unit)
        {
            // This appends rather than replaces, so units added earlier stay in the header's list.
            ChannelHeader.Unit.Add(unit);
        }
    }
}
