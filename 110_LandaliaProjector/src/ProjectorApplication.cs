/*
 * Console application for parsed ProjectorArguments; it turns unknown arguments into errors and
 * maps exceptions to exit codes.
 */
using System;
using ConsoLovers.ConsoleToolkit.Core;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using JetBrains.Annotations;
using Landalia.Logging;
using BelneVel.AtomsServices.Interfaces;

namespace Landalia.Projector
{
    internal class ProjectorApplication : ConsoleApplication<ProjectorArguments>
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<ProjectorApplication>();

        public ProjectorApplication([NotNull] ICommandLineEngine commandLineEngine)
            : base(commandLineEngine)
        {
        }

        public override void RunWith(ProjectorArguments arguments)
        {
        }

        protected override void OnUnhandledCommandLineArgument(object sender, CommandLineArgumentEventArgs e)
        {
            // The position is shown one-based, so an argument at Index 0 is reported at position
            // 1.
            throw new CommandLineArgumentException(
                $"Unknown command line argument '{e.Argument.Name}' at position {e.Argument.Index + 1}.");
        }

        /// <summary>
        /// Both branches return true, marking the exception as handled. A bad argument logs only
        /// its message and sets InvalidCommandLineParameters; any other exception logs the full
        /// exception and sets UnknownExecutionError.
        /// </summary>
        public override bool HandleException(Exception exception)
        {
            if (exception is CommandLineArgumentException)
            {
                // When we are on the comandline... just say what is going on.
                // There is no need for debugging anyway
                logger.Error(exception.Message);
                Environment.ExitCode = ProjectorReturnCodes.InvalidCommandLineParameters;
                return true;
            }

            // For any other exceptions: Log the complete stack
            logger.Error("UNHANDLED EXCEPTION", exception);
            Environment.ExitCode = ProjectorReturnCodes.UnknownExecutionError;
            return true;
        }
    }
}
