using System;

namespace BelneVel.AFApplicationCore
{
    /// <summary>
    /// Event for exception handling
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public class ExceptionHandlingEventArgs : EventArgs
    {
        private bool createReport;
        private bool cancelShutdown;

        /// <summary>
        /// The exception that has to be handled.
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether exception report should be created or not.
        /// </summary>
        public bool CreateReport
        {
            get { return createReport; }
            // Setting false never clears the flag; once any handler sets true it stays true.
            set { createReport |= value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether shutting down the application has to be aborted.
        /// </summary>
        public bool CancelShutdown
        {
            // Setting false never clears the flag; once any handler sets true it stays true.
            get { return cancelShutdown; }
            set { cancelShutdown |= value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionHandlingEventArgs"/> class.
        /// </summary>
        /// <param name="exception">The exception that will be send.</param>
        public ExceptionHandlingEventArgs(Exception exception)
        {
            Exception = exception;
        }
    }
}
