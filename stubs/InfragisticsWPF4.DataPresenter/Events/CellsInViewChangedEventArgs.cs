// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter.Events
{
    /// <summary>The records in view changed.</summary>
    public class CellsInViewChangedEventArgs : EventArgs
    {
        public CellsInViewChangedEventArgs(IList<CellsInViewInfo> currentCellsInView)
        {
            this.CurrentCellsInView = currentCellsInView;
        }

        public IList<CellsInViewInfo> CurrentCellsInView { get; }
    }
}
