// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>One entry of a field's filter drop down.</summary>
    public class FilterDropDownItem
    {
        public FilterDropDownItem(ICondition condition, string displayText)
        {
            this.Condition = condition;
            this.DisplayText = displayText;
        }

        public ICondition Condition { get; }

        /// <summary>Whether a cell value passes this entry.</summary>
        public bool IsMatch(object value) => this.Condition == null || this.Condition.IsMatch(value, new ConditionEvaluationContext(value));

        public string DisplayText { get; }
    }
}
