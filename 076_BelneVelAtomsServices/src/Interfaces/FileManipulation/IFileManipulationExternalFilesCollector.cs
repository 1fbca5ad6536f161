using System.Collections.Generic;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;

namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// Collects the external files from option xml before every daily project backup to preserve changed external files from project unzip
  /// </summary>
  public interface IFileManipulationExternalFilesCollector
  {
    /// <summary>
    /// Collects the external files from option xml before every daily project backup to preserve changed external files from project unzip
    /// </summary>
    /// <param name="context">the context of the option handling</param>
    /// <param name="fileManipulationErrors">the error list (being extended with found errors)</param>
    /// <param name="progress">for progress update</param>
    void CollectAll(FileManipulationDataContext context, IList<FileManipulationError> fileManipulationErrors, IFileManipulationProgress progress);
  }
}
