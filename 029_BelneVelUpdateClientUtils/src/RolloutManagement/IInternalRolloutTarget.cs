/*
 * Extends a rollout target with setters for its error state, schedule state, update job and update
 * client; the internal engine works on this form.
 */
using BelneVel.Update.Client;
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    public interface IInternalRolloutTarget : IRolloutTarget
    {
        void SetErrorState(ErrorState state);

        void SetScheduleState(ScheduleState state);

        void SetUpdateJob(IUpdateJob updateJob);

        void SetUpdateClient(IUpdateClient updateClient);
    }
}
