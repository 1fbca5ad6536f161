// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>A row of the grid: expanded and selected state, its siblings and its parent row.</summary>
    public class Record
    {
        public bool IsExpanded { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>The rows on the same level as this one (this one included).</summary>
        public IList<Record> ParentCollection { get; set; } = new List<Record>();

        /// <summary>The data row this row is a child of, or null on the top level.</summary>
        public DataRecord ParentDataRecord { get; set; }
    }
}
