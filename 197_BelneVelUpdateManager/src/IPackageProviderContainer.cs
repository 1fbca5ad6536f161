/*
 * Lists the package providers available to callers, in no stated order.
 */
using System.Collections.Generic;
using BelneVel.UpdateManager.Contracts;

namespace BelneVel.UpdateManager
{
    public interface IPackageProviderContainer
    {
        IEnumerable<IPackageProvider> GetPackageProviders();
    }
}
