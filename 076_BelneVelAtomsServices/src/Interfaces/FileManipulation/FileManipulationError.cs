using Syritia.Components;

namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// An error or message produced by a file manipulation.
  /// </summary>
  public class FileManipulationError
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FileManipulationError"/> class.
    /// </summary>
    /// <param name="errorType">the error type</param>
    /// <param name="targetFile">the target file</param>
    /// <param name="controlFile">the control file (action or update name)</param>
    /// <param name="severity">the severity</param>
    public FileManipulationError(FileManipulationErrorType errorType, string targetFile, string controlFile, MessageSeverity severity)
      : this(errorType, targetFile, controlFile, string.Empty, severity)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileManipulationError"/> class.
    /// </summary>
    /// <param name="errorType">the error type</param>
    /// <param name="targetFile">the target file</param>
    /// <param name="controlFile">the control file (action or update name)</param>
    /// <param name="additionalMessage">the message shown to the user</param>
    /// <param name="severity">the severity</param>
    public FileManipulationError(FileManipulationErrorType errorType, string targetFile, string controlFile, string additionalMessage, MessageSeverity severity)
    {
      this.ErrorType = errorType;
      this.TargetFile = targetFile;
      this.ControlFile = controlFile;
      this.AdditionalMessage = additionalMessage;
      this.Severity = severity;
    }

    /// <summary>
    /// Gets the additional message.
    /// </summary>
    public string AdditionalMessage { get; private set; }

    /// <summary>
    /// Gets the control file.
    /// </summary>
    public string ControlFile { get; private set; }

    /// <summary>
    /// Gets the error type.
    /// </summary>
    public FileManipulationErrorType ErrorType { get; private set; }

    /// <summary>
    /// Gets the severity.
    /// </summary>
    public MessageSeverity Severity { get; private set; }

    /// <summary>
    /// Gets the target file.
    /// </summary>
    public string TargetFile { get; private set; }
  }
}
