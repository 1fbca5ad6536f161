/*
 * Runs the add command. It rejects any arguments the parser could not map, sets the directory to
 * the current one when none was given, and passes the filled AddArguments to the executor's
 * AddExtensions through a ScriptRunnerApplicationCore that is created on first use.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using Landalia.Logging;

namespace WorkVisual.ScriptRunner.Commands.Add
{
    public class AddCommand : ICommand<AddArguments>
    {
        #region Fields

        private readonly ILogger logger = LoggerFactory.GetLogger<AddCommand>();

        private ScriptRunnerApplicationCore applicationCore;

        #endregion

        #region Public Properties

        public AddArguments Arguments { get; set; }

        /// <summary>
        /// Created on first access and reused after that, so one command instance always works with
        /// a single application core.
        /// </summary>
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
            UnhandledArguments.EnsureEmpty();

            // Written back into Arguments so the executor sees a concrete directory instead of
            // null.
            Arguments.Directory = Arguments.Directory ?? System.IO.Directory.GetCurrentDirectory();
            logger.Trace("Executing add command for directory " + Arguments.Directory + ".");

            ApplicationCore.Run(
                executor => { return executor.AddExtensions(Arguments); }
            );
        }

        #endregion
    }
}
