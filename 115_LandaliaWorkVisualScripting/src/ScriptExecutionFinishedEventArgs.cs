using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.CodeAnalysis.Scripting;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// An event argument class that carries information about the execution of a script.
    /// </summary>
    public class ScriptExecutionFinishedEventArgs : ScriptExecutionEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptExecutionFinishedEventArgs" /> class.
        /// </summary>
        /// <param name="scriptExecutionOptions">The script execution options.</param>
        /// <param name="returnCode">The return code.</param>
        public ScriptExecutionFinishedEventArgs([NotNull] IScriptExecutionOptions scriptExecutionOptions, int returnCode)
            : base(scriptExecutionOptions)
        {
            this.ReturnCode = returnCode;
        }

        /// <summary>
        /// The exception may be null; GetErrors then yields nothing.
        /// </summary>
        public ScriptExecutionFinishedEventArgs(ScriptExecutionOptions scriptExecutionOptions, int returnCode, Exception exception)
            : this(scriptExecutionOptions, returnCode)
        {
            this.Exception = exception;
        }

        /// <summary>
        /// Gets the exception.
        /// </summary>
        /// <value>
        /// The exception.
        /// </value>
        public Exception Exception { get; }

        /// <summary>
        /// Gets the return code.
        /// </summary>
        /// <value>
        /// The return code.
        /// </value>
        public int ReturnCode { get; }

        /// <summary>
        /// Gets the errors.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetErrors()
        {
            // A compilation error yields one line per diagnostic and then, since it is not an
            // AggregateException, its own message as well.
            if (this.Exception is CompilationErrorException compilationException)
            {
                foreach (var diagnostic in compilationException.Diagnostics)
                {
                    yield return diagnostic.ToString();
                }
            }

            // For an AggregateException only the innermost base exception's message is reported,
            // not each inner exception.
            if (this.Exception is AggregateException aggregateException)
            {
                var baseException = aggregateException.GetBaseException();
                yield return baseException.Message;
            }
            else if (this.Exception != null)
            {
                yield return this.Exception.Message;
            }
        }
    }
}
