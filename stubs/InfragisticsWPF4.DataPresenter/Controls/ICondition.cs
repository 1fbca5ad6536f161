// Stand-in for the commercial data grid library (not served here): only the members this code calls.
using System;

namespace Infragistics.Windows.Controls
{
    /// <summary>A filter condition: tells whether a cell value matches.</summary>
    public interface ICondition : ICloneable
    {
        bool IsMatch(object value, ConditionEvaluationContext context);
    }
}
