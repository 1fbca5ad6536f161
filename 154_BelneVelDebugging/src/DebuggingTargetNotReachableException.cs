/*
 * Exception type for a debugging target that cannot be reached, with the usual set of constructors
 * including the serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace BelneVel.Debugging
{
    [Serializable]
    public class DebuggingTargetNotReachableException : Exception
    {
        public DebuggingTargetNotReachableException()
        {
        }

        public DebuggingTargetNotReachableException(string message) : base(message)
        {
        }

        public DebuggingTargetNotReachableException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Lets the [Serializable] exception be rebuilt from serialized data.
        /// </summary>
        protected DebuggingTargetNotReachableException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
