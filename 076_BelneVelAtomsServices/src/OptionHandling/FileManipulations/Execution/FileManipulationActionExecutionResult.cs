/*
 * Holds the outcome of running a file manipulation action: an error list that the constructor
 * creates empty so callers can add to it at once, and a history that stays null until someone
 * assigns it.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution
{
    using System.Collections.Generic;
    using BelneVel.AtomsServices.Interfaces.FileManipulation;
    using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

    public class FileManipulationActionExecutionResult
    {
        public FileManipulationActionExecutionResult()
        {
            this.FileManipulationErrors = new List<FileManipulationError>();
        }

        /// <summary>
        /// Gets file manipulation errors.
        /// </summary>
        public List<FileManipulationError> FileManipulationErrors { get; private set; }

        /// <summary>
        /// Gets or sets file manipulation history.
        /// </summary>
        public FileManipulationHistory FileManipulationHistory { get; set; }
    }
}
