using System;
using System.Collections.Generic;
using BelneVel.KrlInterpreter.Interrupts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Stacks
{
    /// <summary>
    /// Represents a list of all statement sequences for one subroutine.
    /// </summary>
    public interface IFunctionStack : IReadOnlyList<IInterpreterStep>
    {
        /// <summary>
        /// Occurs when this function stack changed.
        /// </summary>
        event EventHandler<FunctionStackChangedEventArgs> Changed;

        /// <summary>
        /// Occurs when the current statement is changed.
        /// </summary>
        event EventHandler CurrentStepChanged;

        /// <summary>
        /// Occurs when the <see cref="IsCurrent"/> property is changed.
        /// </summary>
        event EventHandler IsCurrentChanged;

        /// <summary>
        /// Gets a value indicating whether this function stack is the current one in the <see cref="ICallStack"/>.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the function stack is the current one in the call stack; otherwise, <c>false</c>.
        /// </value>
        bool IsCurrent { get; }

        /// <summary>
        /// Gets the function of the function stack.
        /// </summary>
        /// <value>
        /// The function of the function stack.
        /// </value>
        IKrlFunction Function { get; }

        /// <summary>
        /// Gets the type of the function stack.
        /// </summary>
        /// <value>
        /// The type of the function stack.
        /// </value>
        FunctionType Type { get; }

        /// <summary>
        /// Gets the priority of the dispatch interrupt associated with this function stack.
        /// </summary>
        /// <value>
        /// The priority of the dispatch interrupt or null if this function stack is not a dispatch interrupt.
        /// </value>
        int? Priority { get; }

        /// <summary>
        /// Gets a value indicating whether the interpreter should resume the default motion
        /// mode when this function stack is popped from call stack.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the interpreter should resume to default motion mode; otherwise, <c>false</c>.
        /// </value>
        bool ResumeDefaultMotionOnExit { get; }

        /// <summary>
        /// Gets the memory scope of the function.
        /// </summary>
        /// <value>
        /// The memory scope of the function.
        /// </value>
        IMemoryScope MemoryScope { get; }

        /// <summary>
        /// Gets the current interpreter step of the function stack.
        /// </summary>
        /// <value>
        /// The current interpreter step.
        /// </value>
        IInterpreterStep CurrentStep { get; }

        /// <summary>
        /// Gets the current line.
        /// </summary>
        /// <value>
        /// The current line or <c>-1</c> if it could not be determined.
        /// </value>
        int CurrentLine { get; }

        /// <summary>
        /// Gets the file path of the function.
        /// </summary>
        /// <value>
        /// The file path of the function.
        /// </value>
        string Path { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is completed.
        /// A function stack is completed when all interpreter steps (<see cref="IInterpreterStep"/>)
        /// are revoked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is completed; otherwise, <c>false</c>.
        /// </value>
        bool IsCompleted { get; }

        /// <summary>
        /// Gets the call of the function stack or <c>null</c> if the
        /// function stack isn't the result of a function call.
        /// </summary>
        /// <value>
        /// The call statement or <c>null</c>.
        /// </value>
        IKrlCall Call { get; }

        /// <summary>
        /// Gets the interrupt of the function stack or <c>null</c> if the
        /// function stack isn't the result of an interrupt.
        /// </summary>
        /// <value>
        /// The interrupt of the function stack or <c>null</c>.
        /// </value>
        IInterrupt Interrupt { get; }

        /// <summary>
        /// Gets the trigger number of the function stack if it's a trigger.
        /// </summary>
        /// <value>
        /// The trigger number.
        /// </value>
        int? TriggerId { get; }

        /// <summary>
        /// Gets the result of this stack after it completed.
        /// </summary>
        /// <value>
        /// The result.
        /// </value>
        object Result { get; }

        /// <summary>
        /// Gets a value indicating whether this function stack is hidden from the UI.
        /// </summary>
        /// <value>
        /// <c>true</c> if this function stack should be hidden from the UI; otherwise, <c>false</c>.
        /// </value>
        bool IsHidden { get; }
    }
}
