// Stand-in for the commercial data grid library (not served here): only the members this code calls.
namespace Infragistics.Windows.DataPresenter
{
    /// <summary>The element showing a data record (a row of the grid).</summary>
    public class DataRecordPresenter : RecordPresenter
    {
        /// <summary>The record shown.</summary>
        public DataRecord DataRecord => DataContext as DataRecord;
    }
}
