using System;
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>
    /// Provides invocation by delegate.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class FunctionInvocation<T> : DelegateInvocation
    {
        /// <summary>
        /// Zero-argument variant; any supplied arguments are ignored.
        /// </summary>
        private readonly Func<T> function;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionInvocation{T}"/> class.
        /// </summary>
        /// <param name="functionName">The function name.</param>
        /// <param name="function">The function.</param>
        public FunctionInvocation(string functionName, Func<T> function) : base(functionName)
        {
            this.function = function ?? throw new ArgumentNullException(nameof(function));
        }

        /// <summary>
        /// Invokes a callee.
        /// </summary>
        /// <param name="context">The invocation context.</param>
        /// <param name="arguments">The sargument list.</param>
        /// <returns>The result.</returns>
        public override object Invoke(IInvocationContext context, IList<object> arguments)
        {
            // Context and arguments are not read; the delegate result is returned boxed.
            return this.function();
        }
    }

    /// <summary>
    /// Provides invocation by delegate.
    /// </summary>
    public class FunctionInvocation<T, TR> : DelegateInvocation
    {
        private readonly Func<T, TR> function;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionInvocation{T, TR}"/> class.
        /// </summary>
        /// <param name="functionName">The function name.</param>
        /// <param name="function">The function.</param>
        public FunctionInvocation(string functionName, Func<T, TR> function) : base(functionName)
        {
            this.function = function ?? throw new ArgumentNullException(nameof(function));
        }

        /// <summary>
        /// Invokes a callee.
        /// </summary>
        /// <param name="context">The invocation context.</param>
        /// <param name="arguments">The sargument list.</param>
        /// <returns>The result.</returns>
        public override object Invoke(IInvocationContext context, IList<object> arguments)
        {
            // Uses the fixed-index overload of GetArgument, unlike the variants with more
            // arguments, which use a shared running index.
            var arg0 = this.GetArgument<T>(context, arguments, 0);

            return this.function(arg0);
        }
    }

    /// <summary>
    /// Provides invocation by delegate.
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    /// <typeparam name="TR"></typeparam>
    internal class FunctionInvocation<T1, T2, TR> : DelegateInvocation
    {
        private readonly Func<T1, T2, TR> function;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionInvocation{T1, T2, TR}"/> class.
        /// </summary>
        /// <param name="functionName">The function name.</param>
        /// <param name="function">The function.</param>
        public FunctionInvocation(string functionName, Func<T1, T2, TR> function) : base(functionName)
        {
            this.function = function ?? throw new ArgumentNullException(nameof(function));
        }

        /// <summary>
        /// Invokes a callee.
        /// </summary>
        /// <param name="context">The invocation context.</param>
        /// <param name="arguments">The sargument list.</param>
        /// <returns>The result.</returns>
        public override object Invoke(IInvocationContext context, IList<object> arguments)
        {
            // The running index is advanced by each GetArgument, so the calls must stay in
            // parameter order; an argument may consume more than one list slot.
            var index = 0;
            var arg0 = this.GetArgument<T1>(context, arguments, ref index);
            var arg1 = this.GetArgument<T2>(context, arguments, ref index);

            return this.function(arg0, arg1);
        }
    }

    /// <summary>
    /// Provides invocation by delegate.
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    /// <typeparam name="T3"></typeparam>
    /// <typeparam name="TR"></typeparam>
    internal class FunctionInvocation<T1, T2, T3, TR> : DelegateInvocation
    {
        private readonly Func<T1, T2, T3, TR> function;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionInvocation{T1, T2, T3, TR}"/> class.
        /// </summary>
        /// <param name="functionName">The function name.</param>
        /// <param name="function">The function.</param>
        public FunctionInvocation(string functionName, Func<T1, T2, T3, TR> function) : base(functionName)
        {
            this.function = function ?? throw new ArgumentNullException(nameof(function));
        }

        /// <summary>
        /// Invokes a callee.
        /// </summary>
        /// <param name="context">The invocation context.</param>
        /// <param name="arguments">The sargument list.</param>
        /// <returns>The result.</returns>
        public override object Invoke(IInvocationContext context, IList<object> arguments)
        {
            // Arguments are read in declaration order through the shared index; reordering these
            // lines would shift every later argument.
            var index = 0;
            var arg0 = this.GetArgument<T1>(context, arguments, ref index);
            var arg1 = this.GetArgument<T2>(context, arguments, ref index);
            var arg2 = this.GetArgument<T3>(context, arguments, ref index);

            return this.function(arg0, arg1, arg2);
        }
    }

    /// <summary>
    /// Provides invocation by delegate.
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    /// <typeparam name="T3"></typeparam>
    /// <typeparam name="T4"></typeparam>
    /// <typeparam name="TR"></typeparam>
    internal class FunctionInvocation<T1, T2, T3, T4, TR> : DelegateInvocation
    {
        private readonly Func<T1, T2, T3, T4, TR> function;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionInvocation{T1, T2, T3, T4, TR}"/> class.
        /// </summary>
        /// <param name="functionName">The function name.</param>
        /// <param name="function">The function.</param>
        public FunctionInvocation(string functionName, Func<T1, T2, T3, T4, TR> function) : base(functionName)
        {
            this.function = function ?? throw new ArgumentNullException(nameof(function));
        }

        /// <summary>
        /// Invokes a callee.
        /// </summary>
        /// <param name="context">The invocation context.</param>
        /// <param name="arguments">The sargument list.</param>
        /// <returns>The result.</returns>
        public override object Invoke(IInvocationContext context, IList<object> arguments)
        {
            // Same ordered, index-advancing extraction as the smaller variants, extended to four
            // parameters.
            var index = 0;
            var arg0 = this.GetArgument<T1>(context, arguments, ref index);
            var arg1 = this.GetArgument<T2>(context, arguments, ref index);
            var arg2 = this.GetArgument<T3>(context, arguments, ref index);
            var arg3 = this.GetArgument<T4>(context, arguments, ref index);

            return this.function(arg0, arg1, arg2, arg3);
        }
    }

    /// <summary>
    /// Provides invocation by delegate.
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    /// <typeparam name="T3"></typeparam>
    /// <typeparam name="T4"></typeparam>
    /// <typeparam name="T5"></typeparam>
    /// <typeparam name="TR"></typeparam>
    internal class FunctionInvocation<T1, T2, T3, T4, T5, TR> : DelegateInvocation
    {
        private readonly Func<T1, T2, T3, T4, T5, TR> function;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionInvocation{T1, T2, T3, T4, T5, TR}"/> class.
        /// </summary>
        /// <param name="functionName">The function name.</param>
        /// <param name="function">The function.</param>
        public FunctionInvocation(string functionName, Func<T1, T2, T3, T4, T5, TR> function) : base(functionName)
        {
            this.function = function ?? throw new ArgumentNullException(nameof(function));
        }

        /// <summary>
        /// Invokes a callee.
        /// </summary>
        /// <param name="context">The invocation context.</param>
        /// <param name="arguments">The sargument list.</param>
        /// <returns>The result.</returns>
        public override object Invoke(IInvocationContext context, IList<object> arguments)
        {
            // Same ordered extraction for five parameters; the index passes from one GetArgument
            // to the next.
            var index = 0;
            var arg0 = this.GetArgument<T1>(context, arguments, ref index);
            var arg1 = this.GetArgument<T2>(context, arguments, ref index);
            var arg2 = this.GetArgument<T3>(context, arguments, ref index);
            var arg3 = this.GetArgument<T4>(context, arguments, ref index);
            var arg4 = this.GetArgument<T5>(context, arguments, ref index);

            return this.function(arg0, arg1, arg2, arg3, arg4);
        }
    }
}
