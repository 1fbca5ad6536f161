/*
 * States and outcomes of a batch run; default(BatchRunResult) is Failed.
 */
namespace BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums
{
  public enum BatchRunResult
  {
    Failed,
    Canceled,
    Succeeded,
    Running,
    NotStarted,
  }
}
