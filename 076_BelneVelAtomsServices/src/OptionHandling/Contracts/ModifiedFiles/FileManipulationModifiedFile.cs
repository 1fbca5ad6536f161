/*
 * Ties a ModifiedFile to a FileManipulation; the path handed to the base is the manipulation's
 * TargetFile, and the manipulation stays reachable through a read-only property.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles
{
    public class FileManipulationModifiedFile : ModifiedFile
    {
        #region Constructors and Destructors

        /// <summary>
        /// Takes the same arguments as the dependent-option variant except that no dependent option
        /// is recorded.
        /// </summary>
        public FileManipulationModifiedFile(ModificationType modificationType, ExecutionTarget executionTarget, bool isHistoryAvailable, [NotNull]FileManipulation fileManipulation, bool useHistory, bool useHistoryCanBeOverridden)
            : base(modificationType, executionTarget, fileManipulation.TargetFile, isHistoryAvailable, useHistory, useHistoryCanBeOverridden)
        {
            if (fileManipulation == null)
            {
                throw new ArgumentNullException("fileManipulation");
            }

            this.FileManipulation = fileManipulation;
        }

        #endregion

        #region Public Properties

        public FileManipulation FileManipulation { get; private set; }
        #endregion
    }
}
