/*
 * GenerateName takes no input and returns a folder name string.
 */
namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor
{
    public interface IUniqueFolderNameGenerator
    {
        string GenerateName();
    }
}
