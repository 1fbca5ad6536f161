/*
 * Starts interactive mode. It defaults the script working directory to the current directory,
 * hands the chosen option profile to the application core, and then has the executor start
 * interactive mode with the arguments.
 */
using System.IO;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using Landalia.Logging;

namespace WorkVisual.ScriptRunner.Commands.Interactive
{
    /// <summary>
    /// Starts the interactive mode through the application core with the selected option profile.
    /// </summary>
    public class InteractiveCommand : ICommand<InteractiveArguments>
    {
        #region Fields

        private ScriptRunnerApplicationCore applicationCore;

        #endregion

        #region Public Properties

        public InteractiveArguments Arguments { get; set; }

        public ScriptRunnerApplicationCore ApplicationCore
        {
            get
            {
                // Lazily creates one core per command instance on first access.
                return applicationCore ?? (applicationCore = new ScriptRunnerApplicationCore());
            }
        }

        #endregion

        #region Public Methods and Operators

        public void Execute()
        {
            UnhandledArguments.EnsureEmpty();
            LoggerFactory.GetLogger<ScriptRunnerArguments>().Trace("Starting interactive mode.");

            // Unlike the init command's null check, this also replaces an empty string.
            if (string.IsNullOrEmpty(Arguments.ScriptWorkingDirectory))
            {
                Arguments.ScriptWorkingDirectory = Directory.GetCurrentDirectory();
            }

            // The profile is assigned before Run, so it is already on the core when the executor
            // starts.
            ApplicationCore.OptionProfile = Arguments.OptionProfile;
            ApplicationCore.Run(executor => executor.StartInteractive(Arguments));
        }

        #endregion
    }
}
