using System.Collections.Generic;

namespace Landalia.Trace.Core.FileReader
{
	/// <summary>
	/// Defines an TraceDataSet
	/// </summary>
	public class TraceDataSet : List<ChannelDataSet>
	{
		/// <summary>
		/// Trace Header containing GlobalHeader and data header of each channel data set
		/// </summary>
		public TraceHeader TraceHeader { get; }

		/// <summary>
		/// Represents a 2-Dimensional Array structure of a Trace file
		/// </summary>
		public List<double[]> Matrix { get; }

		public TraceDataSet(List<double[]> dataMatrix, TraceHeader th)
		{
			Matrix = dataMatrix ?? new List<double[]>();
			this.TraceHeader = th;

			//Populate Channels
			GetChannels();
		}

		/// <summary>
		/// Populates the list with one channel data set per matrix column
		/// </summary>
		private void GetChannels()
		{
			// An empty matrix leaves the list untouched, so it stays empty after construction.
			if(Matrix.Count == 0)
			{
				return;
			}

			Clear();
			// The first row's length sets the channel count; every row and ChannelHeaders must
			// have at least that many entries.
			var channelSize = Matrix[0].Length;
			var tempChannels = new List<ChannelDataSet>();

			for (var channelIndex = 0; channelIndex < channelSize; channelIndex++)
			{
				var channelDataSet = new ChannelDataSet(this.TraceHeader.ChannelHeaders[channelIndex]);

				tempChannels.Add(channelDataSet);
			}

			// Rows are transposed into channels, keeping row order as sample order.
			for (var j = 0; j < Matrix.Count; j++)
			{
				for (var i = 0; i < channelSize; i++)
				{
					tempChannels[i].Add(Matrix[j][i]);
				}
			}

			AddRange(tempChannels);
		}
	}
}
