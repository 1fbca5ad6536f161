/*
 * Base exception of rollout management; the not-found and deleted exceptions derive from it, so
 * callers can catch every rollout failure here. The protected constructor restores the exception
 * from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    [Serializable]
    public class RolloutException : Exception
    {
        public RolloutException()
        {
        }

        public RolloutException(string message) : base(message)
        {
        }

        public RolloutException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected RolloutException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
