using System;

namespace BelneVel.KrlInterpreter.Stacks
{
    /// <summary>
    /// CallStack change event args.
    /// </summary>
    public class CallStackChangedEventArgs : EventArgs
    {
        /// <summary>
        /// For Reset events functionStack is null; for Push and Pop it holds the affected function.
        /// </summary>
        public CallStackChangedEventArgs(IFunctionStack functionStack, StackChangeType changeType)
        {
            FunctionStack = functionStack;
            ChangeType = changeType;
        }

        public StackChangeType ChangeType { get; }

        public IFunctionStack FunctionStack { get; }

        /// <summary>
        /// Gets a <see cref="System.String"/> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            return $"ChangeType: {ChangeType}, FunctionStack: {FunctionStack}";
        }
    }
}
