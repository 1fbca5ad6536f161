/*
 * Exception for failures when pasting into the repository tree. Both constructors take a message,
 * and the second also keeps the underlying cause.
 */
using System;

namespace BelneVel.WorkOnline.View
{
    public class RepositoryTreePasteException : Exception
    {
        public RepositoryTreePasteException(
            string localizedMessage) :
            base(localizedMessage)
        {
        }

        public RepositoryTreePasteException(
            string localizedMessage,
            Exception innerException) :
            base(localizedMessage, innerException)
        {
        }
    }
}
