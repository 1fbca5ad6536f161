using System;
using JetBrains.Annotations;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// Holds arguments for script execution events.
    /// </summary>
    public class ScriptExecutionEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptExecutionEventArgs"/> class.
        /// </summary>
        /// <param name="scriptExecutionOptions">The script execution options.</param>
        public ScriptExecutionEventArgs([NotNull] IScriptExecutionOptions scriptExecutionOptions)
        {
            // Execution options are required, so handlers can always read ExecutionOptions without
            // a null check.
            if (scriptExecutionOptions == null)
            {
                throw new ArgumentNullException(nameof(scriptExecutionOptions));
            }

            this.ExecutionOptions = scriptExecutionOptions;
        }

        /// <summary>
        /// Gets the execution options.
        /// </summary>
        /// <value>
        /// The execution options.
        /// </value>
        public IScriptExecutionOptions ExecutionOptions { get; }
    }
}
