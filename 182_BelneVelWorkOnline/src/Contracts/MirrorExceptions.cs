/*
 * Three synchronization failure types for an opened file, a failed file system operation and
 * denied access. Each derives from SynchronizationException, so a handler for that base catches
 * all of them. Each type offers the same four constructors: none, a message, a message with an
 * inner exception, and the protected serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace BelneVel.WorkOnline.Contracts
{
    /// <summary>
    /// The file opened exception.
    /// </summary>
    public class FileOpenedException : SynchronizationException
    {
        public FileOpenedException()
        {
        }

        public FileOpenedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying cause as InnerException.
        /// </summary>
        public FileOpenedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Restores the exception from serialized data through the base constructor; the other two
        /// types repeat this pattern.
        /// </summary>
        protected FileOpenedException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The file system operation failed exception.
    /// </summary>
    [Serializable]
    public class FileSystemOperationFailedException : SynchronizationException
    {
        public FileSystemOperationFailedException()
        {
        }

        public FileSystemOperationFailedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying cause as InnerException.
        /// </summary>
        public FileSystemOperationFailedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected FileSystemOperationFailedException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The access denied exception.
    /// </summary>
    [Serializable]
    public class AccessDeniedException : SynchronizationException
    {
        public AccessDeniedException()
        {
        }

        public AccessDeniedException(string message)
            : base(message)
        {
        }

        public AccessDeniedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected AccessDeniedException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context)
        {
        }
    }
}
