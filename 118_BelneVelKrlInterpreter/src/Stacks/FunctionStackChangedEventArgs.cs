/*
 * Event data for FunctionStack.Changed, naming the affected step and whether it was pushed, popped
 * or reset.
 */
using System;

namespace BelneVel.KrlInterpreter.Stacks
{
    public class FunctionStackChangedEventArgs
        : EventArgs
    {
        public FunctionStackChangedEventArgs(IInterpreterStep interpreterStep, StackChangeType changeType)
        {
            // FunctionStack.Reset passes null here.
            this.InterpreterStep = interpreterStep;
            this.ChangeType = changeType;
        }

        public StackChangeType ChangeType { get; }

        public IInterpreterStep InterpreterStep { get; }

        public override string ToString()
        {
            return string.Format("ChangedType: {0}, InterpreterStep: {1}", this.ChangeType, this.InterpreterStep);
        }
    }
}
