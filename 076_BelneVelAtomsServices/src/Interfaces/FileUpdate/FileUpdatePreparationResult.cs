/*
 * Result of preparing file updates: the working root directory, which must be non-empty, and an
 * error list that starts empty; unlike the execution result it has no warning list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.Interfaces.FileManipulation;

namespace BelneVel.AtomsServices.Interfaces.FileUpdate
{
    public class FileUpdatePreparationResult
    {
        #region Constructors

        public FileUpdatePreparationResult(String workingDirectory)
        {
            if (String.IsNullOrEmpty(workingDirectory))
            {
                throw new ArgumentNullException("workingDirectory");
            }
            WorkingRootDirectory = workingDirectory;
            Errors = new List<FileManipulationError>();
        }

        #endregion

        #region Public Properties

        public IList<FileManipulationError> Errors { get; private set; }
        /// <summary>
        /// Recomputed from Errors on each read, so it reflects errors added after construction.
        /// </summary>
        public Boolean HasErrors
        {
            get { return Errors.Any(); }
        }

        public String WorkingRootDirectory { get; private set; }

        #endregion
    }
}
