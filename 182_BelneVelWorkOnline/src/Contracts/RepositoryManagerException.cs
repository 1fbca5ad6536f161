/*
 * Base exception for repository manager errors whose message is already localized, with an
 * optional inner exception.
 */
using System;

namespace BelneVel.WorkOnline.Contracts
{
    public class RepositoryManagerException : Exception
    {
        public RepositoryManagerException(string localizedMessage)
            : base(localizedMessage)
        {
        }

        public RepositoryManagerException(string localizedMessage, Exception innerException)
            : base(localizedMessage, innerException)
        {
        }
    }
}
