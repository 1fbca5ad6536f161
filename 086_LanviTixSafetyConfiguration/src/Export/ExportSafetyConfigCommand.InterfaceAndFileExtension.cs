/*
 * Declares the export command contract and the two export file formats, Scg and Xml.
 */
using LanviTix.SafetyConfiguration.Import;


namespace LanviTix.SafetyConfiguration.Export {
  internal enum ExportFileExtension { Scg, Xml };

  public interface IExportSafetyConfigCommand {
    ImportExportResult Handle(string controllerId, string exportFilePath, out string exportResult);
  }
}
