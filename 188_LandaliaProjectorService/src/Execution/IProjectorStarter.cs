/*
 * Starts projector runs. The three project-creation overloads differ in passing a project path, an
 * export directory with filter, or both; two overloads start catalog exports.
 */
namespace Landalia.Projector.Service.Execution
{
    public interface IProjectorStarter
    {
        IProjectorProcess StartCreateProject(string inputModelPath, string projectPath, string exportDirectory, string exportFilter);

        IProjectorProcess StartCreateProject(string inputModelPath, string projectPath);

        IProjectorProcess StartCreateProject(string inputModelPath, string exportDirectory, string exportFilter);

        IProjectorProcess StartExportCatalog(string exportType, string catalogFile);

        IProjectorProcess StartExportCatalog(string exportType, string catalogFile, string format);
    }
}
