using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.FileDelete
{
  /// <summary>
  /// Result from deleting an IExternalFile from a ControllerOption.
  /// </summary>
  public interface IFileDeleteResult
  {
    /// <summary>
    /// List of FileDelete errors
    /// </summary>
    IList<FileDeleteError> Errors { get; }

    /// <summary>
    /// Indicates if action has been terminated with errors
    /// </summary>
    bool HasErrors { get; }
  }
}
