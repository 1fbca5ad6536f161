using Syritia.SignalConnection;
using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;

namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
    /// <summary>
	/// Implementation of krc Io Parity Column.
    /// </summary>
    internal class ParityColumn : ACustomColumn<KrcIoSignal>
    {
        private readonly string headerText;

        /// <summary>
        /// Blocks parameterless construction, so every instance gets a header text.
        /// </summary>
        private ParityColumn()
        {
        }

        public ParityColumn(string headerText)
        {
            this.headerText = headerText;
        }

        /// <summary>
        /// The column's name
        /// </summary>
        public override string Name { get { return "Parity"; } }

        /// <summary>
        /// The column's header
        /// </summary>
        public override string HeaderText { get { return headerText; } }
        
        /// <summary>
        /// The alignment of the column's text
        /// </summary>
        public override ConnectionControlColumn.Alignment Alignment { get { return ConnectionControlColumn.Alignment.Center; } }

        /// <summary>
        /// The size type of the column (absolute or relative)
        /// </summary>
        public override ConnectionControlColumn.ColumnSizeType SizeType { get { return ConnectionControlColumn.ColumnSizeType.Absolute; } }

        /// <summary>
        /// The width of the column in pixels (only for "Absolute"-SizeType). The width will be automatically adapted to the available space (only for "Relative"-SizeType)
        /// </summary>
        public override int Width { get { return 30; } }


        /// <summary>
        /// The custom column will be used for sorting.
        /// Because the default sort implementation uses the displayed text in the control this method 
        /// has to be implemented. The return value for the compared signals  is:
        ///    -1: signal 1 is less than signal 2
        ///    0 : signal 1 is equal to signal 2
        ///    1 : signal 1 is greater than signal 2
        /// </summary>
        /// <param name="signal1">First signal</param>
        /// <param name="signal2">Second signal</param>
        public override int Compare(KrcIoSignal signal1, KrcIoSignal signal2)
        {
            // Both signals must be binary signals, because a failed cast yields null and
            // dereferencing it throws, so this only works where IsValidFor admitted the column.
            return (signal1 as BinaryKrcIoSignal).Parity.CompareTo((signal2 as BinaryKrcIoSignal).Parity);
        }


        public override string GetText(KrcIoSignal signal)
        {
            // As in Compare, the signal must be a binary signal.
            return (signal as BinaryKrcIoSignal).Parity.ToString();
        }


        /// <summary>
        /// Checks if the column is valid for the given tree item
        /// </summary>
		/// <param name="treeItem">tree item</param>
		public override bool IsValidFor(ATreeItem<KrcIoSignal> treeItem)
		{
			// The column appears only for raw signal nodes, which is what lets Compare and GetText
			// assume binary signals.
			return (treeItem as KrcIoTreeItem)
                .SignalType == Common.SignalType.Raw;
		}
	}
}
