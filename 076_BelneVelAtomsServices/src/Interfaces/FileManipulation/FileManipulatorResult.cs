using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// Result of <see cref="IFileManipulator.ManipulateAll"/>: the errors and the histories written.
  /// </summary>
  public class FileManipulatorResult
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FileManipulatorResult"/> class.
    /// </summary>
    public FileManipulatorResult()
    {
      this.FileManipulationErrors = new List<FileManipulationError>();
      this.FileManipulationHistories = new List<FileManipulationHistory.FileManipulationHistory>();
    }

    /// <summary>
    /// Gets the errors.
    /// </summary>
    public List<FileManipulationError> FileManipulationErrors { get; private set; }

    /// <summary>
    /// Gets the file manipulation histories.
    /// </summary>
    public List<FileManipulationHistory.FileManipulationHistory> FileManipulationHistories { get; private set; }
  }
}
