/*
 * Defines a narrow, left-aligned 80-pixel column for KRC I/O signals. It displays and sorts by the
 * Description exposed through IIOSignal, and reports itself valid only for input and output tree
 * items.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
    using Syritia.SignalConnection;
    using AAdapter;
    using Common;

    internal class SymbolTableEntryColumn : ACustomColumn<KrcIoSignal>
    {
        public SymbolTableEntryColumn(string headerText) : this()
        {
            this.headerText = headerText;
        }

        #region IConnectionTableColumn members

        public override ConnectionControlColumn.Alignment Alignment { get { return ConnectionControlColumn.Alignment.Left; } }

        public override string HeaderText { get { return headerText; } }

        public override string Name { get { return "SymbolTableEntry"; } }

        public override ConnectionControlColumn.ColumnSizeType SizeType { get { return ConnectionControlColumn.ColumnSizeType.AbsoluteSize; } }

        public override int Width { get { return 80; } }

        #endregion

        #region Base class overrides

        public override int Compare(KrcIoSignal signal1, KrcIoSignal signal2)
        {
            // The cast to IIOSignal selects that interface's Description; string.CompareTo
            // compares with the current culture, so the order can differ from an ordinal sort.
            return ((IIOSignal) signal1).Description.CompareTo(((IIOSignal) signal2).Description);
        }

        public override string GetText(KrcIoSignal signal)
        {
            return ((IIOSignal) signal).Description;
        }

        public override bool IsValidFor(ATreeItem<KrcIoSignal> treeItem)
        {
            // The tree item must be a KrcIoTreeItem, or this cast throws InvalidCastException; any
            // signal type other than Input or Output returns false.
            var type = ((KrcIoTreeItem) treeItem).SignalType;
            return type == SignalType.Input || type == SignalType.Output;
        }

        #endregion

        #region Private stuff

        private readonly string headerText;

        /// <summary>
        /// The public constructor chains to this private parameterless one, so outside code can
        /// only create the column with a header text.
        /// </summary>
        private SymbolTableEntryColumn()
        {
        }
        
        #endregion
    }
}
