/*
 * A target that reports whether it has credentials and offers cancellation of its active job.
 */
namespace BelneVel.UpdateManager.Contracts
{
    public interface ITarget
    {
        bool HasCredentials { get; }
        void CancelActiveJob();
        bool CanCancelActiveJob();
    }
}
