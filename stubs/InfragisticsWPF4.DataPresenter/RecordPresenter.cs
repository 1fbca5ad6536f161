// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>The element showing a record; only records in view have one.</summary>
    public class RecordPresenter : Control
    {
        private static readonly ConditionalWeakTable<DataRecord, RecordPresenter> Presenters = new ConditionalWeakTable<DataRecord, RecordPresenter>();

        public static RecordPresenter FromRecord(DataRecord record) => record != null && Presenters.TryGetValue(record, out var presenter) ? presenter : null;
    }
}
