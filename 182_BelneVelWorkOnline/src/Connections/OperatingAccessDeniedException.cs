/*
 * SynchronizationException subtype whose constructors forward unchanged to the matching base
 * constructors. Callers can attach either an error code with a localized message, or a plain
 * message with an inner exception, and catch this case separately.
 */
using System;
using System.Runtime.Serialization;

using JetBrains.Annotations;

using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Connections
{
    /// <summary>
    /// Gets thrown when accessing files on a remote device that is in operating mode.
    /// </summary>
    [UsedImplicitly]
    public class OperatingAccessDeniedException : SynchronizationException
    {
        /// <summary>
        /// The error code is kept in the base class's internal ErrorCode, which SyncResult copies
        /// out.
        /// </summary>
        public OperatingAccessDeniedException(string errorCode, string localizedMessage) : base(errorCode, localizedMessage)
        {
        }

        public OperatingAccessDeniedException(string errorCode, string localizedMessage, Exception inner) : base(errorCode, localizedMessage, inner)
        {
        }

        public OperatingAccessDeniedException(string message) : base(message)
        {
        }

        public OperatingAccessDeniedException(SerializationInfo serializationInfo, StreamingContext message) : base(serializationInfo, message)
        {
        }

        public OperatingAccessDeniedException(string message, Exception inner) : base(message, inner)
        {
        }

        public OperatingAccessDeniedException()
        {
        }
    }
}
