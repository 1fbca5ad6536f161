/*
 * Infragistics condition matching a non-null value with a non-empty ToString, gated by the
 * constructor flag. For a true flag it matches exactly the values IconEmptyCondition rejects, and
 * with false it matches nothing.
 */
using Infragistics.Windows.Controls;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Condition
{
    internal class IconNotEmptyCondition : ICondition 
    {
        private readonly bool condition;

        public IconNotEmptyCondition(bool condition)
        {
            this.condition = condition;
        }

        public object Clone()
        {
            return new IconNotEmptyCondition(condition);
        }

        public bool IsMatch(object value, ConditionEvaluationContext context)
        {
            return value != null && !string.IsNullOrEmpty(value.ToString()) && condition;
        }
    }
}
