/*
 * Runs the init command. If no directory was given, it uses the current directory. It passes the
 * arguments to the application core's executor, which sets up the script directory. If Code is set
 * and Show is not, it then starts "code" on that directory.
 */
using System;
using System.Diagnostics;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using Landalia.Logging;

namespace WorkVisual.ScriptRunner.Commands.Init
{
    /// <summary>
    /// Initializes a directory for scripting with visual studio code from a template, or lists the
    /// templates; can open the directory in VS Code afterwards.
    /// </summary>
    public class InitCommand : ICommand<InitArguments>
    {
        #region Fields

        private readonly ILogger logger = LoggerFactory.GetLogger<InitCommand>();

        private ScriptRunnerApplicationCore applicationCore;

        #endregion

        #region Public Properties

        public InitArguments Arguments { get; set; }

        public ScriptRunnerApplicationCore ApplicationCore
        {
            get
            {
                // Creates the core on first access, so each command instance uses a single core.
                return applicationCore ?? (applicationCore = new ScriptRunnerApplicationCore());
            }
        }

        #endregion

        #region Public Methods and Operators

        public void Execute()
        {
            UnhandledArguments.EnsureEmpty();

            // The default must be filled in before Run and Process.Start, because both read
            // Arguments.Directory. Only null is replaced here; an empty string is kept.
            Arguments.Directory = Arguments.Directory ?? System.IO.Directory.GetCurrentDirectory();
            logger.Trace("Executing init command for directory " + Arguments.Directory + ".");
            ApplicationCore.Run(
                executor => { return executor.InitScriptDirectory(Arguments); }
            );

            if (Arguments.Code && !Arguments.Show)
            {
                try
                {
                    // The path is wrapped in quotes so a directory with spaces stays one argument.
                    // If "code" cannot be started, the error is logged and the command still
                    // completes.
                    Process.Start("code", "\"" + Arguments.Directory + "\"");
                }
                catch (Exception ex)
                {
                    logger.Error("Error while trying to start visual studio code.", ex);
                }
            }
        }

        #endregion
    }
}
