namespace BelneVel.AtomsServices.Interfaces.ProjectMonitoring
{
  /// <summary>
  /// Where a merge comes from.
  /// </summary>
  public enum MergeSource
  {
    FileTree,
    ProjectMerge,
    ExternalTool
  }
}
