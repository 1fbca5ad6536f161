// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System.ComponentModel;

namespace Infragistics.Windows.DataPresenter.Events
{
    /// <summary>A cell is about to enter edit mode.</summary>
    public class EditModeStartingEventArgs : CancelEventArgs
    {
        public EditModeStartingEventArgs(Cell cell)
        {
            this.Cell = cell;
        }

        public Cell Cell { get; }
    }
}
