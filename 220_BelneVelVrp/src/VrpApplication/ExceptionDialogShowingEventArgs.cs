using System;
using System.ComponentModel;

namespace BelneVel.Vrp.VrpApplication
{
    /// <summary>
    /// Defines event arguments needed for a <see cref="VrpApp.ExceptionDialogShowing"/> event.
    /// </summary>
    public class ExceptionDialogShowingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionDialogShowingEventArgs"/> class
        /// for a certain <see cref="Exception"/>.
        /// </summary>
        /// <param name="exception">The <see cref="Exception"/> instance that will be handled.</param>
        internal ExceptionDialogShowingEventArgs(Exception exception)
        {
            // Through CancelEventArgs, handlers get a Cancel flag that starts as false. The
            // exception is stored as given, with no null check.
            Exception = exception;
        }

        /// <summary>
        /// Gets the <see cref="Exception"/> that caused the <see cref="VrpApp.UnhandledExpectionHandler"/>
        /// to be invoked.
        /// </summary>
        public Exception Exception { get; }
    }
}
