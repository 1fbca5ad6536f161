using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.Stacks
{
    /// <summary>
    /// A single statement entry on a function stack. Besides its static flags, it exposes runtime
    /// data that can change while it runs, and raises events when its executed state, its current
    /// state or its runtime data changes.
    /// </summary>
    public interface IInterpreterStep
    {
        /// <summary>
        /// Raised when IsExecuted changes, for example after SetExecuted is called on the mutable
        /// step.
        /// </summary>
        event EventHandler IsExecutedChanged;
        /// <summary>
        /// Raised when this step becomes or stops being the current step of its function stack.
        /// </summary>
        event EventHandler IsCurrentChanged;
        /// <summary>
        /// Raised when entries in RuntimeData are set or removed, so that clients can refresh
        /// attached runtime information.
        /// </summary>
        event EventHandler RuntimeDataChanged;

        /// <summary>
        /// Gets the step number.
        /// </summary>
        /// <value>
        /// The step number.
        /// </value>
        long StepNumber { get; }

        /// <summary>
        /// Gets a value indicating whether this step has been executed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if it has been executed; otherwise, <c>false</c>.
        /// </value>
        bool IsExecuted { get; }

        /// <summary>
        /// Gets a value indicating whether procceeding on error.
        /// </summary>
        /// <value>
        ///   <c>true</c> if procceed on error; otherwise, <c>false</c>.
        /// </value>
        bool ProceedOnError { get; }

        /// <summary>
        /// Gets a value indicating whether this step is the current one in the <see cref="IFunctionStack" />.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the step is the current one in the function stack; otherwise, <c>false</c>.
        /// </value>
        bool IsCurrent { get; }

        /// <summary>
        /// Gets a value indicating whether this step is hidden from UI.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this step is hidden from UI; otherwise, <c>false</c>.
        /// </value>
        bool IsHidden { get; }

        /// <summary>
        /// Gets the statement which is represented by this step.
        /// </summary>
        /// <value>
        /// The statement.
        /// </value>
        IKrlNode Statement { get; }

        /// <summary>
        /// Gets the step behavior.
        /// </summary>
        /// <value>
        /// The step behavior.
        /// </value>
        StepBehavior StepBehavior { get; }

        /// <summary>
        /// Gets a value indicating whether the deactivation of the advance run stop is requested.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the deactivation of the advance run stop is requested; otherwise, <c>false</c>.
        /// </value>
        bool DeactivateAdvanceRunStop { get; }

        /// <summary>
        /// Gets a value indicating whether the advance run step is requested.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the advance run step is requested; otherwise, <c>false</c>.
        /// </value>
        bool AdvanceRunStop { get; }

        /// <summary>
        /// Gets a value indicating whether step is a motion command.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is a motion command; otherwise, <c>false</c>.
        /// </value>
        bool IsMotionCommand { get; }

        /// <summary>
        /// Gets the runtime data of the step. This is used to attach runtime information
        /// without changing structures populated to clients.
        /// </summary>
        /// <value>
        /// The runtime data of the step.
        /// </value>
        IReadOnlyDictionary<string, object> RuntimeData { get; }
    }
}
