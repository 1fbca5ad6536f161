using System.Collections.Generic;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;

namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// manipulate all specified file manipulations in the context
  /// </summary>
  public interface IFileManipulator
  {
    /// <summary>
    /// manipulate all specified in the context data
    /// </summary>
    /// <param name="context">the file manipulation context containing all data about the file manipulations</param>
    /// <param name="logFilePath">the log file path for xchg to output logging messages to</param>
    /// <param name="fileManipulationProgress">Progress node for progress manipulation (not to be mixed up with IProgress!)</param>
    /// <param name="fileManipulationExecutions">file manipulation executions list to process</param>
    /// <returns>list of errors</returns>
    FileManipulatorResult ManipulateAll(FileManipulationDataContext context, string logFilePath, IFileManipulationProgress fileManipulationProgress, IList<FileManipulationExecution> fileManipulationExecutions);
  }
}
