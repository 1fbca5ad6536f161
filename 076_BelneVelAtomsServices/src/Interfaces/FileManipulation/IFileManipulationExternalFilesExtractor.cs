using System.Collections.Generic;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;

namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// Interface for extracting all files specified in file manipulation of ExternalFiles
  /// </summary>
  public interface IFileManipulationExternalFilesExtractor
  {
    /// <summary>
    /// Extracts all files specific in file manipulation of ExternalFiles from a OptionPackage
    /// </summary>
    /// <param name="context">the IFileManipulationDataContext from which to process</param>
    /// <param name="fileManipulationProgress">the progress node to report the progress to</param>
    /// <returns></returns>
    IEnumerable<FileManipulationError> ExtractAll(FileManipulationDataContext context, IFileManipulationProgress fileManipulationProgress);
  }
}
