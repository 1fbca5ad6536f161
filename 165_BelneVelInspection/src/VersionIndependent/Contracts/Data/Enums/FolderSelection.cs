/*
 * Selects the report folder or the project folder; ReportFolder is default.
 */
namespace BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums
{
  public enum FolderSelection
  {
    ReportFolder,
    ProjectFolder
  }
}
