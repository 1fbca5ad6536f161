/*
 * Records a file change made by a FileManipulation for another option: the path comes from the
 * manipulation's TargetFile, and the option it depends on is kept alongside. Both references are
 * read-only once constructed.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles
{
    public class DependentFileManipulationModifiedFile : ModifiedFile
    {
        #region Constructors and Destructors

        /// <summary>
        /// The base constructor receives fileManipulation.TargetFile as the path, so at
        /// construction the path matches the manipulation's target, and callers pass no separate
        /// path.
        /// </summary>
        public DependentFileManipulationModifiedFile(ModificationType modificationType, ExecutionTarget executionTarget, bool isHistoryAvailable, [NotNull]FileManipulation fileManipulation, [NotNull]IOptionDescription dependentOption, bool useHistory, bool useHistoryCanBeOverridden)
            : base(modificationType, executionTarget, fileManipulation.TargetFile, isHistoryAvailable, useHistory, useHistoryCanBeOverridden)
        {
            if (fileManipulation == null)
            {
                throw new ArgumentNullException("fileManipulation");
            }

            if (dependentOption == null)
            {
                throw new ArgumentNullException("dependentOption");
            }

            this.FileManipulation = fileManipulation;
            this.DependentOption = dependentOption;
        }

        #endregion

        #region Public Properties

        public FileManipulation FileManipulation { get; private set; }

        /// <summary>
        /// The option description of the corrupt option this method is dependend to.
        /// </summary>
        public IOptionDescription DependentOption { get; private set; }
        #endregion
    }
}
