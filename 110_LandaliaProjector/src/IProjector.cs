/*
 * Top-level commands that create a project or export catalog elements, each returning an int code.
 */
using Landalia.Projector.Commands.CreateProject;
using Landalia.Projector.Commands.ExportCatalog;

namespace Landalia.Projector
{
    public interface IProjector
    {
        int CreateProject(CreateProjectArguments arguments);

        int ExportCatalogElements(ExportCatalogArguments arguments);
    }
}
