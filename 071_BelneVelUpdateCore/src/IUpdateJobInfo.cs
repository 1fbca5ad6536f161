/*
 * Minimal job view: only the Id and the current UpdateJobState.
 */
namespace BelneVel.Update.Core
{
    public interface IUpdateJobInfo
    {
        string Id { get; }

        UpdateJobState State { get; }
    }
}
