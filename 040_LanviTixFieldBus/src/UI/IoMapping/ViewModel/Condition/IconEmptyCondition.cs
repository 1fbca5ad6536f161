/*
 * Infragistics condition that matches a value that is null or whose ToString is empty, but only
 * while the constructor flag is true; with false it never matches. Clone copies the flag.
 */
using Infragistics.Windows.Controls;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Condition
{
    internal class IconEmptyCondition : ICondition 
    {
        private readonly bool condition;

        public IconEmptyCondition(bool condition)
        {
            this.condition = condition;
        }

        public object Clone()
        {
            return new IconEmptyCondition(condition);
        }

        public bool IsMatch(object value, ConditionEvaluationContext context)
        {
            return (value == null || string.IsNullOrEmpty(value.ToString())) && condition;
        }
    }
}
