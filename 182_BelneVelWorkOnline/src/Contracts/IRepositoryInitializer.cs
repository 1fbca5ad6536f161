/*
 * Completes repository creation: Initialized returns the repository and Failed reports a failure.
 */
using System;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IRepositoryInitializer : IDisposable
    {
        IFileRepository Repository { get; }
        IFileRepository Initialized();
        void Failed();
    }
}
