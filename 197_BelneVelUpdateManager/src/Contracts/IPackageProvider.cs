/*
 * A named package source that lists its packages and takes a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;

namespace BelneVel.UpdateManager.Contracts
{
    public interface IPackageProvider
    {
        string DisplayName { get; }

        IEnumerable<IPackage> GetPackages(CancellationToken cancellationToken);
    }
}
