/*
 * Carries the script path, named string arguments and mode for one script run, all fixed once
 * constructed.
 */
using System.Collections.Generic;
using BelneVel.CoreUtil;

namespace Landalia.WorkVisual.Scripting
{
    public class ScriptExecutionOptions : IScriptExecutionOptions
    {
        /// <summary>
        /// Defaults leave the path and arguments null and select ScriptMode.Release.
        /// </summary>
        public ScriptExecutionOptions() : this(null, null, ScriptMode.Release)
        {
        }

        public ScriptExecutionOptions(string scriptPath, IDictionary<string, string> scriptArguments, ScriptMode scriptMode)
        {
            this.ScriptPath = scriptPath;
            this.ScriptArguments = scriptArguments;
            this.ScriptMode = scriptMode;
        }

        public string ScriptPath { get; }

        public IDictionary<string, string> ScriptArguments { get; }

        public ScriptMode ScriptMode { get; }
    }
}
