/*
 * Immutable snapshot pairing a job id with its UpdateJobState; both values are set once by the
 * constructor and only read afterwards.
 */
namespace BelneVel.Update.Core
{
    public class UpdateJobInfo : IUpdateJobInfo
    {
        public UpdateJobInfo(string id, UpdateJobState state)
        {
            Id = id;
            State = state;
        }

        public string Id { get; }

        public UpdateJobState State { get; }
    }
}
