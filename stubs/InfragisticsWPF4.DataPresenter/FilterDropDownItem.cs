// Stand-in for the commercial data grid library (not served here): only the members this code calls.
namespace Infragistics.Windows.DataPresenter
{
    /// <summary>One entry of a field's filter drop down.</summary>
    public class FilterDropDownItem
    {
        public FilterDropDownItem(object value, string displayText)
        {
            this.Value = value;
            this.DisplayText = displayText;
        }

        public object Value { get; }

        public string DisplayText { get; }
    }
}
