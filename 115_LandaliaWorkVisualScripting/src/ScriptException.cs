using System;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// A scripting exception.
    /// </summary>
    public class ScriptException : Exception
    {
        /// <summary>
        ///  Initializes a new instance of the ScriptException class.
        /// </summary>
        public ScriptException() { }

        /// <summary>
        /// Initializes a new instance of the ScriptException class with a specified error message.
        /// </summary>
        /// <param name="message"> The message that describes the error. </param>
        public ScriptException(String message) : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the ScriptException class with a specified error 
        /// message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message"> The error message that explains the reason for the exception. </param>
        /// <param name="innerException"> 
        /// The exception that is the cause of the current exception. If the innerException 
        /// parameter is not a null reference, the current exception is raised in a catch block 
        /// that handles the inner exception. 
        /// </param>
        public ScriptException(String message, Exception innerException) : base(message, innerException)
        { }

        /// <summary>
        /// The exit code can be set only once; later assignments are ignored so the first recorded
        /// code wins.
        /// </summary>
        private int? exitCode;

        /// <summary>
        /// Gets or sets the exit code.
        /// </summary>
        /// <value>
        /// The exit code.
        /// </value>
        public int? ExitCode
        {
            get => this.exitCode;

            set
            {
                // A value, once set, is never replaced, not even by null.
                if (this.exitCode.HasValue)
                {
                    return;
                }

                this.exitCode = value;
            }
        }
    }
}
