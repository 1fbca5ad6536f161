// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>One row of a grid, wrapping a data item.</summary>
    public class DataRecord : Record
    {
        public object DataItem { get; set; }

        public IList<Cell> Cells { get; } = new List<Cell>();
    }
}
