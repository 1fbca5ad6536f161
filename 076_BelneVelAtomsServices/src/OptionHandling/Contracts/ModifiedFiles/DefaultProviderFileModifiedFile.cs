/*
 * A ModifiedFile subtype with no members of its own: the constructor forwards every argument to
 * the base, so this kind of change is told apart only by its runtime type.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles
{
    public class DefaultProviderFileModifiedFile : ModifiedFile
    {
        #region Constructors and Destructors

        public DefaultProviderFileModifiedFile(ModificationType modificationType, ExecutionTarget executionTarget, string path, bool isHistoryAvailable, bool useHistory, bool useHistoryCanBeOverridden) : base(modificationType, executionTarget, path, isHistoryAvailable, useHistory, useHistoryCanBeOverridden)
        {
        }
        #endregion
    }
}
