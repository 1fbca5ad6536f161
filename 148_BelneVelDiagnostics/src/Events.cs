using System;

namespace BelneVel.Diagnostics
{
    /// <summary>
    ///     Describes an event that is raised should a caught exception occur.
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ExceptionEventArgs" /> class.
        /// </summary>
        /// <param name="exception"> The exception. Must not be null. </param>
        public ExceptionEventArgs(Exception exception)
        {
            // LogOnce relies on this throw for a null exception, which it then swallows.
            Exception = exception ?? throw new ArgumentNullException(nameof(exception));
        }

        /// <summary>
        ///     Gets or sets the exception.
        /// </summary>
        public Exception Exception { get; private set; }
    }

    /// <summary>
    ///     Describes an event that is raised should the state of the <see cref="CyclicTask" /> change.
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="StateChangedEventArgs" /> class.
        /// </summary>
        /// <param name="oldState"> The old state. </param>
        /// <param name="newState"> The new state. </param>
        public StateChangedEventArgs(State oldState, State newState)
        {
            // When raised by CyclicTask, the two states always differ, because TaskState raises
            // only on a change.
            OldState = oldState;
            NewState = newState;
        }

        /// <summary>
        ///     Gets the new state.
        /// </summary>
        public State NewState { get; private set; }

        /// <summary>
        ///     Gets the old state.
        /// </summary>
        public State OldState { get; private set; }
    }
}
