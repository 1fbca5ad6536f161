/*
 * Error status of a rollout target; None means no error, and the other values name failure kinds.
 */
namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    public enum ErrorState
    {
        None,
        ServerNotFound,
        UnauthorizedAccess,
        UpdateInProgress,
        Timeout,
        UnknownError,
        NotSupported,
        RestartBehaviourNotSupported
    }
}
