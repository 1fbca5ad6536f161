using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// Outcome of Prepare, handed unchanged to Apply. The histories listed here are backed up before
  /// the executions run. HasCriticalErrors is a separate flag from HasErrors, so a result can have
  /// errors without any critical ones.
  /// </summary>
  public interface IFileManipulationPreparationResult
  {
    /// <summary>
    /// List of FileManipulation errors
    /// </summary>
    IList<FileManipulationError> Errors { get; }

    /// <summary>
    /// List of file manipulations to execute
    /// </summary>
    IList<FileManipulationExecution> FileManipulationExecutions { get; }

    /// <summary>
    /// List of file manipulation histories to backup
    /// </summary>
    IList<FileManipulationHistory.FileManipulationHistory> FileManipulationHistory { get; }

    /// <summary>
    /// Indicates if action has been terminated with errors
    /// </summary>
    bool HasErrors { get; }

    /// <summary>
    /// Indicates if action has been terminated with critical errors
    /// </summary>
    bool HasCriticalErrors { get; }

    /// <summary>
    /// Log file Pathname for logging xchgs result (warnings and errors)
    /// </summary>
    string LogFilePath { get; }
  }
}
