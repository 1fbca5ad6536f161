// Stand-in for the commercial data grid library (not served here): only the members this code calls.
namespace Infragistics.Windows.Controls
{
    /// <summary>A filter condition matching cells equal to a value.</summary>
    public class FilterCondition
    {
        public FilterCondition(object value)
        {
            this.Value = value;
        }

        public object Value { get; }

        public bool IsMatch(object cellValue) => Equals(this.Value, cellValue);
    }
}
