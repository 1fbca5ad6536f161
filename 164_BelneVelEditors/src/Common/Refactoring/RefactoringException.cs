/*
 * Exception for refactoring failures. The rename code shows its message as is, without the generic
 * "Refactoring failed" prefix used for other exceptions.
 */
using System;
using System.Runtime.Serialization;

namespace BelneVel.Editors.Common.Refactoring
{
    [Serializable]
    public class RefactoringException : Exception
    {
        public RefactoringException()
        {
        }

        public RefactoringException(string message)
            : base(message)
        {
        }

        public RefactoringException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor, used when the exception is deserialized.
        /// </summary>
        protected RefactoringException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
