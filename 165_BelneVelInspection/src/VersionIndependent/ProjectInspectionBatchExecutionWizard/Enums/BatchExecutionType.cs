/*
 * Chooses between the default batch execution and one started from the cell tree.
 */
namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Enums
{
    public enum BatchExecutionType
    {
        Default,

        FromCellTree
    }
}
