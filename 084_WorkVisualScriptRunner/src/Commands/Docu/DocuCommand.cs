/*
 * Runs the docu command. After rejecting unmapped arguments and setting the directory to the
 * current one when it is missing, it asks the executor to generate documentation. When Code is
 * set, it then starts the code executable on that directory. A failure to start the editor is only
 * logged and does not end the command. The class follows the dispose pattern, with an empty
 * Dispose(bool) that derived classes can extend.
 */
using System;
using System.Diagnostics;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using Landalia.Logging;

namespace WorkVisual.ScriptRunner.Commands.Docu
{
    public class DocuCommand : ICommand<DocuArguments>, IDisposable
    {
        #region Fields

        private readonly ILogger logger = LoggerFactory.GetLogger<DocuCommand>();

        private ScriptRunnerApplicationCore applicationCore;

        #endregion

        #region Public Properties

        public DocuArguments Arguments { get; set; }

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

            Arguments.Directory = Arguments.Directory ?? System.IO.Directory.GetCurrentDirectory();
            logger.Trace("Executing docu command for directory " + Arguments.Directory + ".");
            ApplicationCore.Run(
                executor => { return executor.GenerateDocumentation(Arguments); }
            );

            // Runs only after ApplicationCore.Run has returned, so the editor opens on the
            // generated files.
            if (Arguments.Code)
            {
                try
                {
                    // The directory is wrapped in quotes so that a path containing spaces reaches
                    // the editor as a single argument.
                    Process.Start("code", "\"" + Arguments.Directory + "\"");
                }
                catch (Exception ex)
                {
                    logger.Error("Error while trying to start visual studio code.", ex);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because all cleanup runs through Dispose(true).
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Nothing is held here; a derived class overrides this to release its own resources when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
