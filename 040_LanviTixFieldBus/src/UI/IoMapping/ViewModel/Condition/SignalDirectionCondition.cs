/*
 * Infragistics condition that matches only IConnectionFieldWrapper values whose Input equals the
 * direction given to the constructor. Any other value, including null, never matches. Example:
 * created with true, it matches input fields and rejects output ones.
 */
using Infragistics.Windows.Controls;
using LanviTix.FieldBus.UI.IoMapping.Interface;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Condition
{
    internal class SignalDirectionCondition : ICondition
    {
        private readonly bool input;

        public SignalDirectionCondition(bool input)
        {
            this.input = input;
        }

        public object Clone()
        {
            return new SignalDirectionCondition(input);
        }

        public bool IsMatch(object value, ConditionEvaluationContext context)
        {
            return value is IConnectionFieldWrapper connectionFieldWrapper && connectionFieldWrapper.Input == input;
        }
    }
}
