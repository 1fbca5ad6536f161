/*
 * Base exception for synchronization failures that can carry an internal error code next to a
 * localized message. The other constructors follow the standard exception pattern and leave
 * ErrorCode null.
 */
using System;
using System.Runtime.Serialization;

namespace BelneVel.WorkOnline.Contracts
{
    [Serializable]
    public class SynchronizationException : Exception
    {
        public SynchronizationException(string errorCode, string localizedMessage) : base(localizedMessage)
        {
            ErrorCode = errorCode;
        }

        public SynchronizationException(string errorCode, string localizedMessage, Exception inner) : base(localizedMessage, inner)
        {
            ErrorCode = errorCode;
        }

        public SynchronizationException(string message) : base(message)
        {
        }

        public SynchronizationException(SerializationInfo serializationInfo, StreamingContext message) : base(serializationInfo, message)
        {
        }

        public SynchronizationException(string message, Exception inner) : base(message, inner)
        {
        }

        public SynchronizationException()
        {
        }

        /// <summary>
        /// Only this assembly can read it, and SyncResult copies it. The serialization constructor
        /// does not set it, so it is null after deserialization.
        /// </summary>
        internal string ErrorCode { get; set; }
    }
}
