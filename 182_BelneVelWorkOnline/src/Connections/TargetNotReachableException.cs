/*
 * Serializable SynchronizationException subtype. The exception builder returns it when a service
 * call fails because the controller endpoint could not be found; it adds no data of its own.
 */
using System;
using System.Runtime.Serialization;

using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Connections
{
    [Serializable]
    public class TargetNotReachableException : SynchronizationException
    {
        public TargetNotReachableException()
        {
        }

        public TargetNotReachableException(string message)
            : base(message)
        {
        }

        public TargetNotReachableException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected TargetNotReachableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
