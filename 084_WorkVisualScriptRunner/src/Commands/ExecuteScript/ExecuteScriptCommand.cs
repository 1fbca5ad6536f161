/*
 * Runs a script. It turns the script path into an absolute path, sets an empty working directory
 * to the current directory, hands the option profile to the application core, and then calls the
 * executor's ExecuteScript with the adjusted arguments.
 */
using System.IO;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using Landalia.Logging;

namespace WorkVisual.ScriptRunner.Commands.ExecuteScript
{
    public class ExecuteScriptCommand : ICommand<ExecuteScriptArguments>
    {
        #region Fields

        private ScriptRunnerApplicationCore applicationCore;

        #endregion

        #region Public Properties

        public ExecuteScriptArguments Arguments { get; set; }

        public ScriptRunnerApplicationCore ApplicationCore
        {
            get
            {
                return applicationCore ?? (applicationCore = new ScriptRunnerApplicationCore());
            }
        }

        #endregion

        #region Public Methods and Operators

        public void Execute()
        {
            LoggerFactory.GetLogger<ScriptRunnerArguments>().Trace("Executing script.");

            // Path.GetFullPath resolves a relative path against the current directory; for
            // example, script.csx becomes the current directory combined with script.csx.
            Arguments.ScriptPath = Path.GetFullPath(Arguments.ScriptPath);

            if (string.IsNullOrEmpty(Arguments.ScriptWorkingDirectory))
            {
                Arguments.ScriptWorkingDirectory = Directory.GetCurrentDirectory();
            }

            // Assigned before Run, so the profile is already on the core when the executor runs.
            ApplicationCore.OptionProfile = Arguments.OptionProfile;

            int exitCode = 0;
            ApplicationCore.Run(executor => exitCode = executor.ExecuteScript(Arguments));
        }

        #endregion
    }
}
