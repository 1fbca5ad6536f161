/*
 * Result of running file updates: the path of a log file, which must be non-empty, and lists of
 * errors and warnings that start empty and are filled through their IList methods, since the
 * properties have no public setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.Interfaces.FileManipulation;

namespace BelneVel.AtomsServices.Interfaces.FileUpdate
{
    public class FileUpdateExecutionResult
    {
        #region Constructors

        public FileUpdateExecutionResult(String logFilePath)
        {
            // Null and empty both throw ArgumentNullException.
            if (String.IsNullOrEmpty(logFilePath))
            {
                throw new ArgumentNullException("logFilePath");
            }
            LogFilePath = logFilePath;
            Errors = new List<FileManipulationError>();
            Warnings = new List<FileManipulationError>();
        }

        #endregion

        #region Public Properties

        public IList<FileManipulationError> Errors { get; private set; }
        /// <summary>
        /// Computed from the list on each read, so it becomes true once an error is added; an empty
        /// list gives false.
        /// </summary>
        public Boolean HasErrors
        {
            get { return Errors.Any(); }
        }

        public Boolean HasWarnings
        {
            get { return Warnings.Any(); }
        }

        public String LogFilePath { get; private set; }

        public IList<FileManipulationError> Warnings { get; private set; }

        #endregion
    }
}
