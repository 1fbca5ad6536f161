/*
 * Ties a ModifiedFile to a FileUpdateAction, using the action's TargetFile as the path.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles
{
    public class FileUpdateModifiedFile : ModifiedFile
    {
        #region Constructors and Destructors

        /// <summary>
        /// isHistoryAvailable is fixed to false for this subtype, so callers cannot supply it;
        /// useHistory and its override flag are still forwarded.
        /// </summary>
        public FileUpdateModifiedFile(ModificationType modificationType, ExecutionTarget executionTarget, [NotNull]FileUpdateAction fileUpdateAction, bool useHistory, bool useHistoryCanBeOverridden)
            : base(modificationType, executionTarget, fileUpdateAction.TargetFile, false, useHistory, useHistoryCanBeOverridden)
        {
            if (fileUpdateAction == null)
            {
                throw new ArgumentNullException("fileUpdateAction");
            }

            this.FileUpdateAction = fileUpdateAction;
        }

        #endregion

        #region Public Properties

        public FileUpdateAction FileUpdateAction { get; private set; }
        #endregion
    }
}
