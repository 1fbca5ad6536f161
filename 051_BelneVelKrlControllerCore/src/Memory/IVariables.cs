/*
 * Access to controller variables by identifier: read one, register a disposable monitor for it, or
 * update it from a string value.
 */
namespace BelneVel.KrlController.Core.Memory
{
    public interface IVariables
    {
        IVariable GetVariable(VariableIdentifier variableIdentifier);

        IVariableMonitor RegisterMonitor(VariableIdentifier variableIdentifier);

        void UpdateVariable(VariableIdentifier variableIdentifier, string newValue);
    }
}
