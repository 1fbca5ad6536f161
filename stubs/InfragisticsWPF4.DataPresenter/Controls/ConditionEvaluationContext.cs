// Stand-in for the commercial data grid library (not served here): only the members this code calls.
namespace Infragistics.Windows.Controls
{
    /// <summary>What a condition is evaluated against: the value being filtered.</summary>
    public class ConditionEvaluationContext
    {
        public ConditionEvaluationContext(object currentValue)
        {
            this.CurrentValue = currentValue;
        }

        public object CurrentValue { get; }
    }
}
