namespace BelneVel.EditorsAdapter.TouchUp
{
    using System;

    /// <summary>
    /// A touch-up that failed (e.g. the controller connection broke), with the message to show.
    /// </summary>
    public class TouchUpErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TouchUpErrorEventArgs"/> class.
        /// </summary>
        /// <param name="message">The error's message.</param>
        public TouchUpErrorEventArgs(string message)
        {
            this.Message = message;
        }

        /// <summary>
        /// Gets the error's message.
        /// </summary>
        public string Message { get; }
    }
}
