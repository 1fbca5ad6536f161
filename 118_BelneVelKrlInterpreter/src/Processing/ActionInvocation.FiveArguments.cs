using System;
using System.Collections.Generic;
using BelneVel.KrlInterpreter.Processing.Evaluators;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>
    /// Class that handles a KRL function call, or an external interpreter call.
    /// </summary>
    /// <typeparam name="T1">Type of the first argument (use <see cref="IInvocationContext"/> to pass invocation context).</typeparam>
    /// <typeparam name="T2">Type of the second argument.</typeparam>
    /// <typeparam name="T3">Type of the third argument.</typeparam>
    /// <typeparam name="T4">Type of the fourth argument.</typeparam>
    /// <typeparam name="T5">Type of the fifth argument.</typeparam>
    internal class ActionInvocation<T1, T2, T3, T4, T5> : DelegateInvocation
    {
        private readonly Action<T1, T2, T3, T4, T5> action;

        /// <summary>
        /// Creates a new <see cref="ActionInvocation{T1,T2,T3,T4,T5}"/> instance.
        /// </summary>
        /// <param name="functionName">Name of the function invocation.</param>
        /// <param name="action">Action to invoke.</param>
        public ActionInvocation(string functionName,
            Action<T1, T2, T3, T4, T5> action) : base(functionName)
        {
            this.action = action ?? throw new ArgumentNullException(nameof(action));
        }

        /// <inheritdoc />
        public override object Invoke(IInvocationContext context, IList<object> arguments)
        {
            // The index only advances for real arguments, so a T1 of IInvocationContext takes the
            // context and T2 then reads arguments[0].
            var index = 0;
            var arg1 = GetArgument<T1>(context, arguments, ref index);
            var arg2 = GetArgument<T2>(context, arguments, ref index);
            var arg3 = GetArgument<T3>(context, arguments, ref index);
            var arg4 = GetArgument<T4>(context, arguments, ref index);
            var arg5 = GetArgument<T5>(context, arguments, ref index);
            // Missing trailing arguments arrive as default values rather than failing; only a
            // present argument of the wrong type throws.
            action.Invoke(arg1, arg2, arg3, arg4, arg5);
            // Actions have no KRL return value, so the caller always receives null.
            return null;
        }
    }
}
