using System;
using System.Collections.Generic;
using BelneVel.KrlInterpreter.Processing.Evaluators;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>
    /// Base class for delegate invocation.
    /// </summary>
    public abstract class DelegateInvocation : IInvocationHandler
    {
        /// <summary>
        /// Creates a new <see cref="DelegateInvocation"/>.
        /// </summary>
        /// <param name="functionName">Name of the function invocation.</param>
        protected DelegateInvocation(
            string functionName) : this(functionName, false)
        {
        }

        /// <summary>
        /// Creates a new <see cref="DelegateInvocation"/>.
        /// </summary>
        /// <param name="functionName">Name of the function invocation.</param>
        /// <param name="forwardParameterEvaluationExceptions">True, if exceptions while evaluating the
        /// function parameters should be forwarding directly to the caller. Usually all wrapped in a
        /// <see cref="InvalidInvocationException"/> exception.</param>
        protected DelegateInvocation(
            string functionName, bool forwardParameterEvaluationExceptions)
        {
            FunctionName = functionName ?? throw new ArgumentNullException(nameof(functionName));
            ForwardParameterEvaluationExceptions = forwardParameterEvaluationExceptions;
        }
        
        /// <inheritdoc />
        public string FunctionName { get; }

        /// <inheritdoc />
        public bool ForwardParameterEvaluationExceptions { get; }

        /// <inheritdoc />
        public ISignatureInfoProvider GetSignatureInfo()
        {
            // Delegate handlers provide no signature information, so callers cannot check argument
            // counts or types beforehand.
            return null;
        }

        /// <inheritdoc />
        public abstract object Invoke(IInvocationContext context, IList<object> arguments);

        /// <summary>
        /// Gets the argument at a given <paramref name="index"/>.
        /// </summary>
        /// <typeparam name="T">Type of the element to get.</typeparam>
        /// <param name="context">Current invocation context, if <typeparamref name="T"/>is <see cref="IInvocationContext"/>.</param>
        /// <param name="arguments">List of function arguments.</param>
        /// <param name="index">Index of argument, will be increased per argument.</param>
        /// <returns>Value at position.</returns>
        /// <exception cref="InvalidInvocationException">On type conversion errors.</exception>
        protected T GetArgument<T>(IInvocationContext context, IList<object> arguments, ref int index)
        {
            // The context is supplied by type, not by position, so it can appear at any position
            // without taking up an argument slot.
            if (typeof(T) == typeof(IInvocationContext))
            {
                return (T)context;
            }
            // Post-increment: reads the current position, then moves on to the next one for the
            // following argument.
            return GetArg<T>(arguments, index++);
        }

        /// <summary>
        /// Gets the argument at a given <paramref name="index"/>.
        /// </summary>
        /// <typeparam name="T">Type of the element to get.</typeparam>
        /// <param name="context">Current invocation context, if <typeparamref name="T"/>is <see cref="IInvocationContext"/>.</param>
        /// <param name="arguments">List of function arguments.</param>
        /// <param name="index">Index of argument.</param>
        /// <returns>Value at position.</returns>
        /// <exception cref="InvalidInvocationException">On type conversion errors.</exception>
        protected T GetArgument<T>(IInvocationContext context, IList<object> arguments, int index)
        {
            if (typeof(T) == typeof(IInvocationContext))
            {
                return (T)context;
            }
            return GetArg<T>(arguments, index);
        }

        /// <summary>
        /// Gets the argument at a given <paramref name="index"/>.
        /// </summary>
        /// <typeparam name="T">Type of the element to get.</typeparam>
        /// <param name="arguments">List of function arguments.</param>
        /// <param name="index">Index of argument.</param>
        /// <returns>Value at position.</returns>
        /// <exception cref="InvalidInvocationException">On type conversion errors.</exception>
        private static T GetArg<T>(IList<object> arguments, int index)
        {
            // Fewer arguments than parameters is allowed: missing ones become default(T), for
            // example 0 for int or null for references.
            if (arguments.Count > index)
            {
                var arg = arguments[index];
                // No conversion is attempted; an int argument for a double parameter is rejected,
                // and a null argument also fails the pattern and throws.
                if (arg is T item)
                {
                    return item;
                }
                throw new InvalidInvocationException(InterpreterError.InvalidTypeConversion(index, typeof(T).Name));
            }
            return default(T);
        }
    }
}
