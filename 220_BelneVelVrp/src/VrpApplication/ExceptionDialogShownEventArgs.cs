using System;

namespace BelneVel.Vrp.VrpApplication
{
    /// <summary>
    /// Defines event arguments needed for a <see cref="VrpApp.ExceptionDialogShown"/> event.
    /// </summary>
    public class ExceptionDialogShownEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionDialogShownEventArgs"/> class
        /// for a certain <see cref="Exception"/>.
        /// </summary>
        /// <param name="exception">The <see cref="Exception"/> instance that will be handled.</param>
        internal ExceptionDialogShownEventArgs(Exception exception)
        {
            // The exception is stored as given, with no null check. It cannot change after
            // construction, and this class has no Cancel flag.
            Exception = exception;
        }

        /// <summary>
        /// Gets the <see cref="Exception"/> that has caused the <see cref="VrpApp.UnhandledExpectionHandler"/>
        /// to be invoked.
        /// </summary>
        public Exception Exception { get; }
    }
}
