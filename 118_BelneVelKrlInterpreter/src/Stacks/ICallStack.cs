using System;
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.Stacks
{
    /// <summary>
    /// Represents the statement call stack of the interpreter.
    /// </summary>
    public interface ICallStack : IReadOnlyList<IFunctionStack>
    {
        /// <summary>
        /// Occurs when the call stack changed.
        /// </summary>
        event EventHandler<CallStackChangedEventArgs> Changed;

        /// <summary>
        /// Occurs when the current function is changed.
        /// </summary>
        event EventHandler CurrentFunctionChanged;

        /// <summary>
        /// Occurs when the current step of the <see cref="CurrentFunction"/> is changed.
        /// </summary>
        event EventHandler CurrentStepChanged;

        /// <summary>
        /// Gets the current function stack.
        /// </summary>
        /// <value>
        /// The current function stack or null if no function stack is available.
        /// </value>
        IFunctionStack CurrentFunction { get; }

        /// <summary>
        /// Gets the current step of the <see cref="CurrentFunction"/> stack.
        /// </summary>
        /// <value>
        /// The current step or null if the <see cref="CurrentFunction"/> is null or no step is available.
        /// </value>
        IInterpreterStep CurrentStep { get; }

        /// <summary>
        /// Gets a value indicating whether this call stack is completed.
        /// A call stack is completed when all function stacks (<see cref="IFunctionStack"/>) are revoked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this call stack is completed; otherwise, <c>false</c>.
        /// </value>
        bool IsCompleted { get; }
    }
}
