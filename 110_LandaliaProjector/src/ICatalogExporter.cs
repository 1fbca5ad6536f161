/*
 * Entry points that export controllers or kinematic machines from parsed catalog arguments, each
 * returning an int code.
 */
using Landalia.Projector.Commands.ExportCatalog;

namespace Landalia.Projector
{
    public interface ICatalogExporter
    {
        int ExportControllers(ExportCatalogArguments arguments);

        int ExportKinematicMachines(ExportCatalogArguments arguments);
    }
}
