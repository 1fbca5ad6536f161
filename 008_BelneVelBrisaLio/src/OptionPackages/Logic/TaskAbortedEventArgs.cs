using System;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Represents event args on task aborting.
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public class TaskAbortedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskAbortedEventArgs"/> class.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public TaskAbortedEventArgs(Exception exception)
        {
            // Only Exception is set here, so Message stays null; handlers that compare Message
            // treat this case as a non-cancel abort.
            Exception = exception;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskAbortedEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public TaskAbortedEventArgs(string message)
        {
            // Only Message is set here; Exception stays null.
            Message = message;
        }

        /// <summary>
        /// Gets the exception.
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public string Message { get; private set; }
    }
}
