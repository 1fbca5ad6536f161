namespace BelneVel.AtomsServices.Interfaces.FileUpdate
{
  /// <summary>
  /// The file update service to be used in a option action
  /// </summary>
  public interface IOptionFileUpdateService
  {
    /// <summary>
    /// Execute / apply the files from preparation result
    /// </summary>
    FileUpdateExecutionResult Execute(FileUpdateDataContext context);

    /// <summary>
    /// Rollback functionality for file updates - closes project text editor and restore files from file history
    /// </summary>
    void Finalize(FileUpdateExecutionResult result, FileUpdateDataContext context);

    /// <summary>
    /// Prepare the to be changed files
    /// </summary>
    FileUpdatePreparationResult Prepare(FileUpdateDataContext context);
  }
}
