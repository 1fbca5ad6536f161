/*
 * Turns each file manipulation error into one line of the option installation log. Option commands
 * are tagged with the option's identifier and the action type. Hard drive manipulations are tagged
 * with an action name and point to a separate log file path. Both forms use the same mapping from
 * error severity to log category.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.FileManipulation
{
    using System.Collections.Generic;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.FileManipulation;
    using Syritia.Components;
    using BelneVel.DeploymentPackage.Logging;

    /// <summary>
    /// Writes file manipulation errors to the option installation log on the controller.
    /// </summary>
    internal static class FileManipulationKrcLogger
    {
        internal static void LogOptionCommandErrors(ICollection<FileManipulationError> errors, IOptionDescription optionDescription, FileManipulationActionType actionType, IOptionInstallationLogger logger)
        {
            foreach (var error in errors)
            {
                // A null logger makes the loop log nothing, but optionDescription is still
                // dereferenced for each error, so it must not be null when there are errors.
                logger?.Log(GetCategory(error), "[{0}]\t{1} manipulation error {2} on '{3}' (control file '{4}') {5}",
                    optionDescription.Identifier, actionType, error.ErrorType, error.TargetFile, error.ControlFile, error.AdditionalMessage);
            }
        }

        internal static void LogHardDriveFileManipulationErrors(ICollection<FileManipulationError> errors, IOptionInstallationLogger logger, string logFilePath, string actionName)
        {
            foreach (var error in errors)
            {
                // The action name fills the bracketed tag, and logFilePath is appended so the
                // reader can find the detailed log.
                logger?.Log(GetCategory(error), "[{0}]\tManipulation error {1} on '{2}' (control file '{3}') {4}, see '{5}'",
                    actionName, error.ErrorType, error.TargetFile, error.ControlFile, error.AdditionalMessage, logFilePath);
            }
        }

        private static LoggingCategory GetCategory(FileManipulationError error)
        {
            // Critical and Error severities log as errors; every other severity, including ones
            // added to the enum later, logs as a warning.
            return error.Severity == MessageSeverity.Critical || error.Severity == MessageSeverity.Error ? LoggingCategory.Error : LoggingCategory.Warning;
        }
    }
}
