using System.Collections.Generic;

namespace Landalia.Trace.Core.FileReader
{
    /// <summary>
    /// Fields of one channel block in a trace header file. Unnamed fields keep their numeric
    /// command codes.
    /// </summary>
    public class ChannelHeader
    {
        public long ChannelStartTime { get; set; }

        public long GlobalEndTime { get; set; }

        public int NoOfValues { get; set; }

        public string BinFileName { get; set; } = string.Empty;

        public string ChannelName { get; set; } = string.Empty;

        public string DataType { get; set; } = string.Empty;

        /// <summary>
        /// Kept as text and parsed with Constants.NumberFormat wherever it is used.
        /// </summary>
        public string ScalingFactor { get; set; } = string.Empty;

        public string StartValue { get; set; } = string.Empty;

        public string TimeAxis { get; set; } = string.Empty;

        public string UCmd201 { get; set; } = string.Empty;

        public string UCmd221 { get; set; } = string.Empty;

        public string UCmd250 { get; set; } = string.Empty;

        public string UCmd251 { get; set; } = string.Empty;

        /// <summary>
        /// A list because a "°/s" unit also gets "U/min" added as an alternative unit.
        /// </summary>
        public List<string> Unit { get; set; } = new List<string>();

        public string WriteOrientation { get; set; } = string.Empty;

        #region names of the analysis reader (BelneVel.WorkVisual.Trace.Analysis)

        /// <summary>
        /// The analysis reader's name of <see cref="UCmd201"/>.
        /// </summary>
        public string uCmd_201
        {
            get => UCmd201;
            set => UCmd201 = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="UCmd221"/>.
        /// </summary>
        public string uCmd_221
        {
            get => UCmd221;
            set => UCmd221 = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="UCmd250"/>.
        /// </summary>
        public string uCmd_250
        {
            get => UCmd250;
            set => UCmd250 = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="UCmd251"/>.
        /// </summary>
        public string uCmd_251
        {
            get => UCmd251;
            set => UCmd251 = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="ChannelName"/>.
        /// </summary>
        public string channelName
        {
            get => ChannelName;
            set => ChannelName = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="Unit"/>.
        /// </summary>
        public List<string> unit
        {
            get => Unit;
            set => Unit = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="TimeAxis"/>.
        /// </summary>
        public string timeAxis
        {
            get => TimeAxis;
            set => TimeAxis = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="BinFileName"/>.
        /// </summary>
        public string binFileName
        {
            get => BinFileName;
            set => BinFileName = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="WriteOrientation"/>.
        /// </summary>
        public string writeOrientation
        {
            get => WriteOrientation;
            set => WriteOrientation = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="DataType"/>.
        /// </summary>
        public string dataType
        {
            get => DataType;
            set => DataType = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="NoOfValues"/>.
        /// </summary>
        public int noOfValues
        {
            get => NoOfValues;
            set => NoOfValues = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="StartValue"/>.
        /// </summary>
        public string startValue
        {
            get => StartValue;
            set => StartValue = value;
        }

        /// <summary>
        /// The analysis reader's name of <see cref="ScalingFactor"/>.
        /// </summary>
        public string scalingFactor
        {
            get => ScalingFactor;
            set => ScalingFactor = value;
        }

        #endregion
    }
}
