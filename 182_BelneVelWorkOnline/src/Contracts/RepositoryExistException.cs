/*
 * Repository manager error for a repository that already exists. It derives from
 * RepositoryManagerException, so handlers for the base type also catch it.
 */
using System;

namespace BelneVel.WorkOnline.Contracts
{
    /// <summary>
    /// The repository exist exception.
    /// </summary>
    public class RepositoryExistException : RepositoryManagerException
    {
        public RepositoryExistException(string localizedMessage)
            : base(localizedMessage)
        {
        }

        public RepositoryExistException(string localizedMessage, Exception innerException)
            : base(localizedMessage, innerException)
        {
        }
    }
}
