using System.Collections.Generic;
using Syritia.Components;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// Extension methods for the <see cref="FileManipulationError"/> class
    /// </summary>
    public static class FileManipulationErrorExtensions
    {
        /// <summary>
        /// Adds a new error message to a collection of errors
        /// </summary>
        /// <param name="errors">collection of errors</param>
        /// <param name="errorType">error type</param>
        /// <param name="targetFile">target file</param>
        /// <param name="controlFile">control file</param>
        /// <param name="displayMessage">display message</param>
        public static void AddActionErrorMessage(this ICollection<FileManipulationError> errors, FileManipulationErrorType errorType, string targetFile, string controlFile, string displayMessage)
        {
            // The empty log message is still passed to the logger, so an error entry is logged
            // even without text.
            AddActionErrorMessage(errors, errorType, targetFile, controlFile, displayMessage, string.Empty);
        }

        /// <summary>
        /// Adds a new error message to a collection of errors
        /// </summary>
        /// <param name="errors">collection of errors</param>
        /// <param name="errorType">error type</param>
        /// <param name="targetFile">target file</param>
        /// <param name="controlFile">control file</param>
        /// <param name="displayMessage">display message</param>
        /// <param name="logMessage">message to write to log</param>
        public static void AddActionErrorMessage(this ICollection<FileManipulationError> errors, FileManipulationErrorType errorType, string targetFile, string controlFile, string displayMessage, string logMessage)
        {
            // The entry is logged before it is added, so the log gets the line even if Add then
            // throws.
            DebugLogger.WriteError("General", logMessage);
            // The display message is stored on the error while the log message is only logged, so
            // the two can differ.
            errors.Add(new FileManipulationError(errorType, targetFile, controlFile, displayMessage, MessageSeverity.Error));
        }

        /// <summary>
        /// Adds a new error message to a collection of errors
        /// </summary>
        /// <param name="error">collection of errors</param>
        /// <param name="errorType">error type</param>
        /// <param name="targetFile">target file</param>
        /// <param name="fileUpdateName">file upgrade name</param>
        /// <param name="format">message format (must include a {0} placeholder)</param>
        /// <param name="args">error arguments</param>
        public static void AddFileUpdateErrorMessage(this ICollection<FileManipulationError> error, FileManipulationErrorType errorType, string targetFile, string fileUpdateName, string format, params object[] args)
        {
            // The message is formatted only for the log and is not stored on the error; a format
            // whose placeholders exceed the args makes string.Format throw before anything is
            // added.
            DebugLogger.WriteError("General", string.Format(format, args));
            error.Add(new FileManipulationError(errorType, targetFile, fileUpdateName, MessageSeverity.Error));
        }

        /// <summary>
        /// Adds a new error message to a collection of errors
        /// </summary>
        /// <param name="errors">collection of errors</param>
        /// <param name="errorType">error type</param>
        /// <param name="targetFile">target file</param>
        /// <param name="format">message format (must include a {0} placeholder)</param>
        /// <param name="args">error arguments</param>
        public static void AddErrorMessage(this ICollection<FileManipulationError> errors, FileManipulationErrorType errorType, string targetFile, string format, params object[] args)
        {
            // The formatted text reaches only the log, because the created error carries an empty
            // message.
            errors.Add(CreateActionErrorMessage(errorType, targetFile, format, args));
        }

        /// <summary>
        /// Creates a new error message for a file manipulation action
        /// </summary>
        /// <param name="errorType">error type</param>
        /// <param name="targetFile">target file</param>
        /// <param name="format">message format (must include a {0} placeholder)</param>
        /// <param name="args">error arguments</param>
        /// <returns>a new error message</returns>
        public static FileManipulationError CreateActionErrorMessage(FileManipulationErrorType errorType, string targetFile, string format, params object[] args)
        {
            // string.Format throws here if the format does not match the args, so no error object
            // is created.
            DebugLogger.WriteError("General", string.Format(format, args));
            // No control file is set and the message is empty, so callers see only the type and
            // target file.
            return new FileManipulationError(errorType, targetFile, null, string.Empty, MessageSeverity.Error);
        }
    }
}
