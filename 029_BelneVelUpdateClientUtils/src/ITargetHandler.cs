/*
 * Callback surface for one rollout target: it supplies the address and update client, and is told
 * when the rollout initializes, when states change, and when job creation succeeds or fails.
 */
using BelneVel.Update.Client;
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils
{
    /// <summary>
    /// Apart from NotStarted = 0, the values are single bits from 1 to 128, though the enum has no
    /// Flags attribute.
    /// </summary>
    public enum TargetRolloutState
    {
        NotStarted = 0,
        ServerNotFound = 1,
        UnauthorizedAccess = 2,
        UpdateInProgress = 4,
        Timeout = 8,
        UnknownError = 16,
        Deleted = 32,
        Started = 64,
        Finished = 128
    }

    public interface ITargetHandler
    {
        string Address { get; }

        IUpdateClient GetUpdateClient();

        void OnRolloutInitialized();

        void OnStateChanged(TargetRolloutState rolloutState, UpdateJobState? jobState);

        void OnUpdateJobCreated(IUpdateJob job);

        void OnJobCreationFailed(TargetRolloutState rolloutState);
    }
}
