/*
 * Wraps void delegates taking zero to four parameters as DelegateInvocation objects, so a named
 * function can be called with a loose argument list. Each Invoke asks the base class's GetArgument
 * for each typed argument in parameter order, runs the delegate, and returns null because an
 * Action has no result.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Processing
{
    internal class ActionInvocation
        : DelegateInvocation
    {
        private readonly Action action;

        public ActionInvocation(string functionName, Action action)
            : base(functionName)
        {
            // A null delegate is rejected here, so Invoke never has to check for one.
            this.action = action ?? throw new ArgumentNullException("action");
        }

        public override object Invoke(IInvocationContext context, IList<object> arguments)
        {
            this.action();
            return null;
        }
    }

    internal class ActionInvocation<T>
        : DelegateInvocation
    {
        private readonly Action<T> action;

        public ActionInvocation(string functionName, Action<T> action)
            : base(functionName)
        {
            this.action = action ?? throw new ArgumentNullException("action");
        }

        public override object Invoke(IInvocationContext context, IList<object> arguments)
        {
            // The single parameter is always read from position 0 of the argument list.
            this.action(this.GetArgument<T>(context, arguments, 0));
            return null;
        }
    }

    internal class ActionInvocation<T1, T2>
        : DelegateInvocation
    {
        private readonly Action<T1, T2> action;

        public ActionInvocation(string functionName, Action<T1, T2> action)
            : base(functionName)
        {
            this.action = action ?? throw new ArgumentNullException("action");
        }

        public override object Invoke(IInvocationContext context, IList<object> arguments)
        {
            // The same counter, starting at 0, is passed by reference to each GetArgument call. C#
            // evaluates the delegate's arguments left to right, so T1 is read before T2.
            int i = 0;
            this.action(
                this.GetArgument<T1>(context, arguments, ref i),
                this.GetArgument<T2>(context, arguments, ref i));
            return null;
        }
    }

    internal class ActionInvocation<T1, T2, T3>
        : DelegateInvocation
    {
        private readonly Action<T1, T2, T3> action;

        public ActionInvocation(string functionName, Action<T1, T2, T3> action)
            : base(functionName)
        {
            this.action = action ?? throw new ArgumentNullException("action");
        }

        public override object Invoke(IInvocationContext context, IList<object> arguments)
        {
            // One shared counter is passed by reference to every read. The arguments are read into
            // locals first, so the read order matches the parameter order.
            int i = 0;
            var arg1 = this.GetArgument<T1>(context, arguments, ref i);
            var arg2 = this.GetArgument<T2>(context, arguments, ref i);
            var arg3 = this.GetArgument<T3>(context, arguments, ref i);
            this.action(arg1, arg2, arg3);
            return null;
        }
    }

    internal class ActionInvocation<T1, T2, T3, T4>
        : DelegateInvocation
    {
        private readonly Action<T1, T2, T3, T4> action;

        public ActionInvocation(string functionName, Action<T1, T2, T3, T4> action)
            : base(functionName)
        {
            this.action = action ?? throw new ArgumentNullException("action");
        }

        public override object Invoke(IInvocationContext context, IList<object> arguments)
        {
            // Follows the same pattern as the three-parameter form. The four reads share the
            // counter i and happen in parameter order before the delegate runs.
            int i = 0;
            var arg1 = this.GetArgument<T1>(context, arguments, ref i);
            var arg2 = this.GetArgument<T2>(context, arguments, ref i);
            var arg3 = this.GetArgument<T3>(context, arguments, ref i);
            var arg4 = this.GetArgument<T4>(context, arguments, ref i);
            this.action(arg1, arg2, arg3, arg4);
            return null;
        }
    }
}
