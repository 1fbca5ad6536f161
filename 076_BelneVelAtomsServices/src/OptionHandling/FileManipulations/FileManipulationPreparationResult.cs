/*
 * Carries the outcome of preparing file manipulations: the planned executions, the errors found,
 * the history records and a log file path.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.Components;
    using BelneVel.AtomsServices.Interfaces.FileManipulation;
    using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

    public class FileManipulationPreparationResult : IFileManipulationPreparationResult
    {
        /// <summary>
        /// A null execution list is replaced by an empty one, so FileManipulationExecutions is
        /// never null; Errors and FileManipulationHistory start empty and are filled through the
        /// returned lists.
        /// </summary>
        internal FileManipulationPreparationResult(string logFilePath, IList<FileManipulationExecution> fileManipulationExecutions)
        {
            this.Errors = new List<FileManipulationError>();
            this.FileManipulationHistory = new List<FileManipulationHistory>();
            if (fileManipulationExecutions == null)
            {
                fileManipulationExecutions = new List<FileManipulationExecution>();
            }

            this.FileManipulationExecutions = fileManipulationExecutions;
            this.LogFilePath = logFilePath;
        }

        public IList<FileManipulationError> Errors { get; private set; }

        /// <summary>
        /// Any error that is not Information counts here, so a warning makes this true while
        /// HasCriticalErrors stays false.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                return this.Errors.Any(x => !x.Severity.Equals(MessageSeverity.Information));
            }
        }

        public bool HasCriticalErrors
        {
            get
            {
                // Only Error severity is critical.
                return this.Errors.Any(x => x.Severity.Equals(MessageSeverity.Error));
            }
        }

        public IList<FileManipulationHistory> FileManipulationHistory { get; private set; }

        public IList<FileManipulationExecution> FileManipulationExecutions { get; private set; }

        public string LogFilePath { get; private set; }
    }
}
