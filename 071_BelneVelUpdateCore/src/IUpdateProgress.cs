/*
 * Reports executing progress of a job action as a single PercentDone value.
 */
namespace BelneVel.Update.Core
{
    public interface IUpdateProgress
    {
        double PercentDone { get; }
    }
}
