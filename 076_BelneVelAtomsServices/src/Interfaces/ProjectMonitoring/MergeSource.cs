namespace BelneVel.AtomsServices.Interfaces.ProjectMonitoring
{
  /// <summary>
  /// Where a merge comes from.
  /// </summary>
  public enum MergeSource
  {
    FileTree,
    ProjectMerge,
    ExternalTool,
    // Used by the ProjectMerge code for a file merged in the merge editor's source pane.
    SourcePane
  }
}
