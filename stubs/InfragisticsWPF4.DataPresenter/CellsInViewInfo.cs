// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>The records of one layout that are in view.</summary>
    public class CellsInViewInfo
    {
        public IList<DataRecord> Records { get; } = new List<DataRecord>();
    }
}
