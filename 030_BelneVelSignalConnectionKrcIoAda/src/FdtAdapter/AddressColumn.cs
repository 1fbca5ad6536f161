/*
 * Defines a right-aligned, auto-sized grid column for FDT signals that shows each signal's display
 * address, takes its header text from the resource service, sorts by bit offset and is valid for
 * every tree item.
 */
using System;

using Syritia.Components;
using Syritia.SignalConnection;

using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;


namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
    internal class AddressColumn : ACustomColumn<AFdtSignal>
    {
        private readonly string headerText;

        public AddressColumn(ICommonResourceService2 commonResourceService)
        {
            headerText = commonResourceService.GetString("FdtAdapter.Address");
        }

        public override string Name { get { return "Address"; } }
        public override string HeaderText { get { return headerText; } }
        public override ConnectionControlColumn.Alignment Alignment
        {
            get { return ConnectionControlColumn.Alignment.Right; }
        }
        public override ConnectionControlColumn.ColumnSizeType SizeType
        {
            get { return ConnectionControlColumn.ColumnSizeType.Auto; }
        }
        public override int Width { get { return 30; } }

        public override int Compare(AFdtSignal signal1, AFdtSignal signal2)
        {
            // Sorts by the numeric total bit offset rather than by the display text, so a signal
            // at bit 16 always follows one at bit 8, whatever their address strings look like.
            return signal1.Address.TotalBitOffset.CompareTo(signal2.Address.TotalBitOffset);
        }

        public override string GetText(AFdtSignal signal)
        {
            return signal.DisplayAddress;
        }

        public override bool IsValidFor(ATreeItem<AFdtSignal> treeItem)
        {
            return true;
        }
    }
}
