using Syritia.SignalConnection;
using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;

namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
    /// <summary>
    /// The calibration factor of the analog KRC signals (shown for the analog input and output nodes only).
    /// </summary>
    internal class CalibrationFactorColumn : ACustomColumn<KrcIoSignal>
    {
        private readonly string headerText;

        public CalibrationFactorColumn(string headerText)
        {
            this.headerText = headerText;
        }

        public override string Name { get { return "CalibrationFactor"; } }

        public override string HeaderText { get { return headerText; } }

        public override ConnectionControlColumn.Alignment Alignment { get { return ConnectionControlColumn.Alignment.Right; } }

        public override ConnectionControlColumn.ColumnSizeType SizeType { get { return ConnectionControlColumn.ColumnSizeType.Absolute; } }

        public override int Width { get { return 60; } }

        /// <summary>
        /// Orders by calibration factor; signals that are not analog come first.
        /// </summary>
        public override int Compare(KrcIoSignal signal1, KrcIoSignal signal2)
        {
            var factor1 = (signal1 as AnalogKrcIoSignal)?.CalibrationFactor;
            var factor2 = (signal2 as AnalogKrcIoSignal)?.CalibrationFactor;
            return System.Nullable.Compare(factor1, factor2);
        }

        public override string GetText(KrcIoSignal signal)
        {
            var analog = signal as AnalogKrcIoSignal;
            return analog == null ? string.Empty : analog.CalibrationFactor.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The column appears for the analog signal nodes.
        /// </summary>
        public override bool IsValidFor(ATreeItem<KrcIoSignal> treeItem)
        {
            return (treeItem as KrcIoTreeItem)?.SignalType == Common.SignalType.Analog;
        }
    }
}
