namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// File manipulation service for option install and uninstall process
  /// </summary>
  public interface IOptionFileManipulationService
  {
    /// <summary>
    /// Apply changes from <paramref name="fileManipulationPreparationResult"/>
    /// </summary>
    /// <param name="fileManipulationPreparationResult">The result object from <see cref="Prepare"/></param>
    /// <param name="context">the option handling context</param>
    void Apply(IFileManipulationPreparationResult fileManipulationPreparationResult, FileManipulationDataContext context);

    /// <summary>
    /// Perform preparation checks and returns a logger object with a list of file manipulation histories to backup
    /// </summary>
    /// <param name="context">the option handling context</param>
    /// <returns>The result object to be used in <see cref="Apply"/></returns>
    IFileManipulationPreparationResult Prepare(FileManipulationDataContext context);
  }
}
