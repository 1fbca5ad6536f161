using System;
using System.Runtime.Serialization;

namespace BelneVel.WorkOnline.Contracts
{
    /// <summary>
    /// The synchronization exception.
    /// </summary>
    [Serializable]
    public class SynchronizationException : Exception
    {
        /// <summary>
        /// Base of the file-opened, file-system and access-denied failures below, so one catch of
        /// this type handles all of them.
        /// </summary>
        public SynchronizationException()
        {
        }

        public SynchronizationException(string message)
            : base(message)
        {
        }

        public SynchronizationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor the runtime formatter calls for [Serializable] types; keep
        /// it so the exception round-trips.
        /// </summary>
        protected SynchronizationException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context)
        {
        }
    }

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

        public FileOpenedException(string message, Exception inner)
            : base(message, inner)
        {
        }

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

        public FileSystemOperationFailedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor, needed for this [Serializable] type to be rebuilt.
        /// </summary>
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

        /// <summary>
        /// Deserialization constructor, needed for this [Serializable] type to be rebuilt.
        /// </summary>
        protected AccessDeniedException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context)
        {
        }
    }
}
