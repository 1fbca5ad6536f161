using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;

namespace BelneVel.AtomsServices.Interfaces.FileUpdate
{
  /// <summary>
  /// Management for updating files
  /// </summary>
  public interface IFileUpdater
  {
    /// <summary>
    /// Updates all specified file update items in the context data
    /// </summary>
    IEnumerable<FileManipulationError> UpdateAll(FileUpdateDataContext context, string logFilePath, IFileManipulationProgress progress);
  }
}
