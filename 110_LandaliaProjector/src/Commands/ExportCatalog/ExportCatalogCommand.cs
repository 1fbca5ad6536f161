/*
 * Runs the catalog export: it logs the start, then passes the parsed Arguments to
 * ExportCatalogElements. The call goes through a static ProjectorApplicationCore that is created
 * on first access and shared by every instance.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using Landalia.Logging;

namespace Landalia.Projector.Commands.ExportCatalog
{
    public class ExportCatalogCommand : ICommand<ExportCatalogArguments>
    {
        private static ProjectorApplicationCore applicationCore;

        #region Implementation of ICommand

        public void Execute()
        {
            LoggerFactory.GetLogger<ProjectorArguments>().Info("Starting catalog export");
            ApplicationCore.Run(projector => projector.ExportCatalogElements(Arguments));
        }

        #endregion

        public ExportCatalogArguments Arguments { get; set; }

        public static ProjectorApplicationCore ApplicationCore => applicationCore ?? (applicationCore = new ProjectorApplicationCore());
    }
}
