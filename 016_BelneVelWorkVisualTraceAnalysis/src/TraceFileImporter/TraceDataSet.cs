using System;
using System.Collections.Generic;
using Landalia.Trace.Core.FileReader;

namespace BelneVel.WorkVisual.Trace.Analysis.TraceFileImporter
{
    /// <summary>
    /// Holds one ChannelDataSet per data column, in column order. Each one is paired with the
    /// header channel at the same index.
    /// </summary>
    public class TraceDataSet : List<ChannelDataSet>
    {
        #region attributes

        /// <summary>
        /// headinformation of the trace file
        /// </summary>
        private TraceHeader _header;

        /// <summary>
        /// accessor to headinformation of the trace file
        /// </summary>
        public TraceHeader TraceHeader
        {
            get { return _header; }
        }
        
        /// <summary>
        /// datamatrix containing all channels of the trace file
        /// </summary>
        private List<Double[]> _matrix = new List<double[]>();
        #endregion


        /// <summary>
        /// constructs a new TraceDataSet according to a matrix of data and its header file
        /// 
        /// after constructing: The channeldatasets were analyzed and all single data lists for every channel 
        /// are created and then put into the list
        /// 
        /// </summary>
        /// <param name="dataMatrix"></param>
        /// <param name="th"></param>
        public TraceDataSet(List<Double[]> dataMatrix, TraceHeader th)
        {
            _matrix = dataMatrix;
            _header = th;
            getChannels();
        }

        /// <summary>
        /// fills the list of channeldatasets
        /// </summary>
        private void getChannels()
        {
            // An empty matrix leaves the set empty. The column count comes from the first row, so
            // every row must be at least that long. The header needs at least as many channel
            // entries as there are columns.
            if (_matrix.Count == 0) return;

            this.Clear();

            int channelCount = _matrix[0].Length;

            List<ChannelDataSet> channels = new List<ChannelDataSet>();

            for (int i = 0; i < channelCount; i++)
            {
                ChannelDataSet ch = new ChannelDataSet(_header.chanHeaders[i]);
                channels.Add(ch);
            }

            for (int i = 0; i < _matrix.Count; i++)
            {
                for (int j = 0; j < channelCount; j++)
                {
                    channels[j].Add(_matrix[i][j]);
                }
            }

            this.AddRange(channels);
        }

        /// <summary>
        /// method getter for the datamatrix
        /// </summary>
        /// <returns></returns>
        public List<Double[]> GetDataMatrix()
        {
            return _matrix;
        }
    }
}
