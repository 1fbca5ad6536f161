/*
 * Declares an import command that returns a result code and writes out a result text.
 */
namespace LanviTix.SafetyConfiguration.Import {
  public interface IImportSafetyConfigCommand {
    ImportExportResult Handle(string controllerId, string importFilePath, out string importResult);
  }
}
