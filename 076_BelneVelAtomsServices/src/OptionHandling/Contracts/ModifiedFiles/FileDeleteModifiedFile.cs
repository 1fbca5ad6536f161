/*
 * Adds nothing to ModifiedFile: the constructor forwards all six arguments unchanged, so this kind
 * of change is distinguished only by its runtime type.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles
{
    public class FileDeleteModifiedFile : ModifiedFile
    {
        #region Constructors and Destructors

        public FileDeleteModifiedFile(ModificationType modificationType, ExecutionTarget executionTarget, string path, bool isHistoryAvailable, bool useHistory, bool useHistoryCanBeOverridden) : base(modificationType, executionTarget, path, isHistoryAvailable, useHistory, useHistoryCanBeOverridden)
        {
        }

        #endregion
    }
}
