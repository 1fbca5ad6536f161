/*
 * Lists the three outcomes shared by the import and export commands.
 */
namespace LanviTix.SafetyConfiguration.Import {
  public enum ImportExportResult { Failed, Success, NotSupported }
}
