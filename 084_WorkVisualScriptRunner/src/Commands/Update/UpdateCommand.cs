/*
 * Runs the update command. It rejects unmapped arguments, resolves the directory, hands the option
 * profile to the application core, and passes the resolved arguments to the executor's
 * UpdateExtensions.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using Landalia.Logging;
using WorkVisual.ScriptRunner.Commands.Add;

namespace WorkVisual.ScriptRunner.Commands.Update
{
    public class UpdateCommand : ICommand<UpdateArguments>
    {
        #region Fields

        private readonly ILogger logger = LoggerFactory.GetLogger<AddCommand>();

        private ScriptRunnerApplicationCore applicationCore;

        #endregion

        #region Public Properties

        public UpdateArguments Arguments { get; set; }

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

            Arguments.Directory = GetDirectory();

            logger.Trace("Executing update command for directory " + Arguments.Directory + ".");

            // Assigned before Run, so the profile is already on the core when the update executes.
            ApplicationCore.OptionProfile = Arguments.OptionProfile;

            ApplicationCore.Run(
                executor => { return executor.UpdateExtensions(Arguments); }
            );
        }

        #endregion

        #region Methods

        /// <summary>
        /// Example: null, whitespace and "." all map to the current directory; any other value,
        /// relative or absolute, is passed through unchanged.
        /// </summary>
        private string GetDirectory()
        {
            return string.IsNullOrWhiteSpace(Arguments.Directory) || Arguments.Directory == "."
                ? System.IO.Directory.GetCurrentDirectory()
                : Arguments.Directory;
        }

        #endregion
    }
}
