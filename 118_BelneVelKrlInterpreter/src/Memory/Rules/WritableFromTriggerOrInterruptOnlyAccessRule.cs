/*
 * Access rule under which an interpreter may write only while its current call-stack function is
 * an interrupt or a trigger. Requesters that are not interpreters write freely, and reads are
 * never restricted.
 */
using static BelneVel.KrlInterpreter.Stacks.FunctionType;

namespace BelneVel.KrlInterpreter.Memory.Rules
{
    internal class WritableFromTriggerOrInterruptOnlyAccessRule : IAccessRule
    {
        public void EnsureReadAccess(IRequester requester, string name, object parameters)
        {
            // Nothing to do here
        }

        public void EnsureWriteAccess(IRequester requester, string name, object value, object parameters)
        {
            if(!(requester is IInterpreterRequester interpreterRequester))
            {
                return;
            }

            // Only the current function's type counts. For example, a write inside an interrupt
            // routine passes, while the same write from the main program throws.
            var functionType = interpreterRequester.Interpreter.CallStack.CurrentFunction.Type;
            if (functionType == Interrupt || functionType == Trigger)
            {
                return;
            }

            throw new VariableReadonlyException(name);
        }
    }
}
