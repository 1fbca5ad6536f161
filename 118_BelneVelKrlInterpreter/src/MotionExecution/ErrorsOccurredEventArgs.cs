using System;

namespace BelneVel.KrlInterpreter.MotionExecution
{
    /// <summary>
    /// Contains <see cref="EventArgs"/> for the IMoveRequestsHandler.ErrorsOccured event.
    /// </summary>
    public class ErrorsOccurredEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorsOccurredEventArgs"/> class.
        /// </summary>
        /// <param name="targetId">The id of the target within a MotionCommand.</param>
        /// <param name="exception">exception of the error</param>
        public ErrorsOccurredEventArgs(int targetId, Exception exception)
        {
            // TargetId identifies the target inside the motion command that failed.
            TargetId = targetId;
            Exception = exception;
        }

        public int TargetId { get; }
        /// <summary>
        /// Holds the exception that was raised for that target.
        /// </summary>
        public Exception Exception { get; }        
    }
}
