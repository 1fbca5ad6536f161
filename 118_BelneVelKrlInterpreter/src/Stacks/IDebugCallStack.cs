using System;
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.Stacks
{
    /// <summary>
    /// Represents a call stack used for the debugging.
    /// </summary>
    public interface IDebugCallStack : IReadOnlyList<IDebugStep>
    {
        /// <summary>
        /// Occurs when <see cref="IDebugCallStack"/> changed.
        /// </summary>
        event EventHandler<DebugCallStackChangedEventArgs> Changed;

        /// <summary>
        /// Occurs when the current motion step is changed.
        /// </summary>
        event EventHandler MotionStepChanged;

        /// <summary>
        /// Gets the current debug step.
        /// </summary>
        /// <value>
        /// The current debug step.
        /// </value>
        IDebugStep CurrentStep { get; }

        /// <summary>
        /// Gets the current motion step.
        /// </summary>
        /// <value>
        /// The current motion step.
        /// </value>
        IDebugStep MotionStep { get; }
    }
}
