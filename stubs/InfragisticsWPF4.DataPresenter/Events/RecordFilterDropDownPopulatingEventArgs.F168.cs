// Stand-in for the commercial data grid library (not served here): only the members this code calls.
namespace Infragistics.Windows.DataPresenter.Events
{
    public partial class RecordFilterDropDownPopulatingEventArgs
    {
        /// <summary>Whether the drop-down lists the distinct values of the field (on by default).</summary>
        public bool IncludeUniqueValues { get; set; } = true;
    }
}
