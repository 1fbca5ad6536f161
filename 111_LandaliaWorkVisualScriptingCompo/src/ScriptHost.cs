using System;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;

namespace Landalia.WorkVisual.ScriptingComponent
{
    /// <summary>
    /// Script execution host class that contains members that are exposed as globals and aliases 
    /// </summary>
    public class ScriptHost
    {

        /// <summary>
        /// The public members of this class are globals inside scripts, so script code can use
        /// Logger, ScriptRunner or Solution without qualification.
        /// </summary>
        public ILogger Logger { get; } = LoggerFactory.GetLogger<ScriptHost>();

        /// <summary>
        /// Constructed by the container. The null checks make a missing dependency fail here,
        /// before any script code runs.
        /// </summary>
        public ScriptHost([NotNull] IScriptRunner scriptRunner, [NotNull] IScriptRunnerEnvironment scriptRunnerEnvironment, [NotNull] IScriptingSolution solution)
        {
            if (scriptRunner == null)
            {
                throw new ArgumentNullException(nameof(scriptRunner));
            }

            if (scriptRunnerEnvironment == null)
            {
                throw new ArgumentNullException(nameof(scriptRunnerEnvironment));
            }

            if (solution == null)
            {
                throw new ArgumentNullException(nameof(solution));
            }

            ScriptRunner = scriptRunner;

            ScriptRunnerEnvironment = scriptRunnerEnvironment;

            Solution = solution;
        }

        /// <summary>
        /// Gets a script runner instance
        /// </summary>
        public IScriptRunner ScriptRunner { get; }

        /// <summary>
        /// Gets the script runner environment
        /// </summary>
        public IScriptRunnerEnvironment ScriptRunnerEnvironment { get; }

        /// <summary>
        /// Gets the solution instance that is loaded for script execution 
        /// </summary>
        public IScriptingSolution Solution { get; }
    }
}
