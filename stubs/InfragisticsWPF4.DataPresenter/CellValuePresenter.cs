// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>The element showing a cell; only cells in view have one.</summary>
    public class CellValuePresenter : Control
    {
        private static readonly ConditionalWeakTable<Cell, CellValuePresenter> Presenters = new ConditionalWeakTable<Cell, CellValuePresenter>();

        public static CellValuePresenter FromCell(Cell cell) => cell != null && Presenters.TryGetValue(cell, out var presenter) ? presenter : null;
    }
}
