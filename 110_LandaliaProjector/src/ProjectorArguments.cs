/*
 * Defines the full command line: the logging switches inherited from LoggingArguments plus one
 * property per command, each with a long name and a short alias. CreateProject is the default
 * command, used when no command name is given, and Help ("?") carries no help text.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using Landalia.Projector.Commands.CreateProject;
using Landalia.Projector.Commands.CreateSample;
using Landalia.Projector.Commands.ExportCatalog;
using Landalia.Projector.Commands.CleanEnvironment;

namespace Landalia.Projector
{
    public class ProjectorArguments : LoggingArguments
    {
        [Command("CreateProject", "cp", IsDefaultCommand = true)]
        [HelpText("Creates a project from a given cell model")]
        public CreateProjectCommand CreateProject { get; set; }

        [Command("CreateSample", "cs")]
        [HelpText("Creates a sample cell model file.")]
        public CreateSampleCommand CreateSample { get; set; }

        [Command("ExportCatalog", "ec")]
        [HelpText("Shows or exports all available robots, external kinematics or controllers.")]
        public ExportCatalogCommand ExportCatalog { get; set; }
        
        [Command("CleanEnvironment", "clean")]
        [HelpText("Don't try this if you are a WorkVisual user and you just want to try what that strange Projector.exe tool can do ! ! !")]
        public CleanEnvironmentCommand CleanEnvironment { get; set; }

        [Command("Help", "?")]
        public HelpCommand HelpCommand { get; set; }
    }
}
