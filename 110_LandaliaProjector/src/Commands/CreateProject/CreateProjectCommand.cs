/*
 * Starts project generation by passing the parsed arguments to a projector through one application
 * core. The core is created on first access and shared by all instances.
 */
namespace Landalia.Projector.Commands.CreateProject
{
    using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

    using Landalia.Logging;

    public class CreateProjectCommand : ICommand<CreateProjectArguments>
    {
        private static ProjectorApplicationCore applicationCore;

        public void Execute()
        {
            LoggerFactory.GetLogger<ProjectorArguments>().Info("Starting project generation");
            // Run gets a callback that calls CreateProject with this command's arguments.
            ApplicationCore.Run(projector => projector.CreateProject(this.Arguments));
        }

        public CreateProjectArguments Arguments { get; set; }

        public static ProjectorApplicationCore ApplicationCore
        {
            get
            {
                return applicationCore ?? (applicationCore = new ProjectorApplicationCore());
            }
        }
    }
}
