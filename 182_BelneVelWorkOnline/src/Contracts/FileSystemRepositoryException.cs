/*
 * Exception type for file system repository failures, with the usual constructors for no message,
 * a message, or a message with an inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace BelneVel.WorkOnline.Contracts
{
    /// <summary>
    /// The file system repository exception.
    /// </summary>
    public class FileSystemRepositoryException : Exception
    {
        public FileSystemRepositoryException()
        {
        }

        public FileSystemRepositoryException(string message)
            : base(message)
        {
        }

        public FileSystemRepositoryException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data by passing it to the base constructor.
        /// </summary>
        protected FileSystemRepositoryException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context)
        {
        }
    }
}
