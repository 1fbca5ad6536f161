/*
 * Describes a generator action that exports files to a directory, with flags for default and
 * schema files.
 */
namespace Landalia.Projector.ActionsCore
{
    public interface IExportFilesAction : IGeneratorAction
    {
        string ExportDirectory { get; set; }

        bool IncludeDefaultFiles { get; set; }

        bool IncludeSchemaFiles { get; set; }
    }
}
