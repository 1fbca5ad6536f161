using System;
using System.Runtime.Serialization;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    /// A rollout that takes no further targets was asked to add one.
    /// </summary>
    [Serializable]
    public class RolloutImmutableException : RolloutException
    {
        public RolloutImmutableException()
        {
        }

        public RolloutImmutableException(string message) : base(message)
        {
        }

        public RolloutImmutableException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected RolloutImmutableException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
