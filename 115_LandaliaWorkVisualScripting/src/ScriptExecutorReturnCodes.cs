using System.Collections.Generic;
using Landalia.WorkVisual.Scripting.Properties;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// Holds values that may be returned by the script executor.
    /// </summary>
    /// <seealso cref="Landalia.WorkVisual.Scripting.IScriptExecutorReturnCodes" />
    public class ScriptExecutorReturnCodes : IScriptExecutorReturnCodes
    {
        private readonly Dictionary<int, string> knownReturnCodes;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptExecutorReturnCodes"/> class.
        /// </summary>
        public ScriptExecutorReturnCodes()
        {
            // Codes and messages are fixed at construction; any code not listed here makes
            // TryGetMessage return false.
            this.knownReturnCodes = new Dictionary<int, string>
            {
                { ExecutionSuccessful, Resources.ExecutionSuccessful },
                { InvalidCommandLineParameters, Resources.InvalidCommandLineParameters },
                { ExceptionDuringScriptExecution, Resources.ExceptionDuringScriptExecution },
                { ScriptCompilationError, Resources.ScriptCompilationError },
                { UnknownExecutionError, Resources.UnknownExecutionError }
            };
        }

        /// <inheritdoc />
        public bool TryGetMessage(int code, out string message)
        {
            return this.knownReturnCodes.TryGetValue(code, out message);
        }

        /// <inheritdoc />
        public IEnumerable<KeyValuePair<int, string>> GetAll()
        {
            // Returns the live dictionary typed as an enumerable, so callers see the stored pairs
            // directly.
            return this.knownReturnCodes;
        }

        /// <summary>
        /// Indicates successful execution of the application.
        /// </summary>
        public static int ExecutionSuccessful => 0;

        /// <summary>
        /// Indicates that an parameter has no valid value.
        /// </summary>
        public static int InvalidCommandLineParameters => -1;

        /// <summary>
        /// Indicates an error which occurred during script compilation.
        /// </summary>
        public static int ScriptCompilationError => -601;

        /// <summary>
        /// Indicates an error which occurred during script execution.
        /// </summary>
        public static int ExceptionDuringScriptExecution => -602;

        /// <summary>
        /// Indicates an uncategorized error.
        /// </summary>
        public static int UnknownExecutionError => -666;
    }
}
