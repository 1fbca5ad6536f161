/*
 * Defines a left-aligned, fixed 200-pixel column for FDT signals. It shows each signal's
 * description and sorts by an ordinal comparison of those descriptions. It reports itself valid
 * only for top-level DTM tree items on an Ethernet fieldbus.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
    using Syritia.Fdt.Container;
    using Syritia.SignalConnection;
    using AAdapter;
    using Common;

    public class DescriptionColumn : ACustomColumn<AFdtSignal>
    {
        public DescriptionColumn(string headerText)
        {
            this.headerText = headerText;
        }

        #region IConnectionTableColumn members

        public override ConnectionControlColumn.Alignment Alignment { get { return ConnectionControlColumn.Alignment.Left; } }

        public override string HeaderText { get { return headerText; } }

        public override string Name { get { return "Description"; } }

        public override ConnectionControlColumn.ColumnSizeType SizeType { get { return ConnectionControlColumn.ColumnSizeType.AbsoluteSize; } }

        public override int Width { get { return 200; } }

        #endregion

        #region Base class overrides

        public override int Compare(AFdtSignal signal1, AFdtSignal signal2)
        {
            // Ordinal comparison is case-sensitive and ignores culture, so "Zeta" sorts before
            // "alpha" because uppercase letters have lower code points; a null description sorts
            // before any non-null one.
            return string.Compare(signal1.Description, signal2.Description, System.StringComparison.Ordinal);
        }

        public override string GetText(AFdtSignal signal)
        {
            return signal.Description;
        }

        public override bool IsValidFor(ATreeItem<AFdtSignal> treeItem)
        {
            // The as cast turns a null Tag, or any Tag that is not an IDtmProxy, into null, so
            // such items return false instead of throwing.
            IDtmProxy dtm = treeItem.Tag as IDtmProxy;

            if (dtm == null)
            {
                return false;
            }

            // Only a DTM with no parent, whose fieldbus resolves to Ethernet, qualifies; child
            // DTMs and other fieldbuses return false.
            return (dtm.ParentDtm == null) &&
                   ConnectionHelper.GetFieldbus(dtm) == Fieldbus.Ethernet;
        }

        #endregion

        #region Private stuff

        private readonly string headerText;

        #endregion
    }
}
