using Syritia.ObjectStore;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.Controller
{
    /// <summary>Provides access to controller catalog information.</summary>
    internal interface IControllerCatalogLoader
    {
        /// <summary>Load and return a class object store for the given package.</summary>
        /// <remarks>
        /// Note that this class object store expects the client to dispose it, which will also close it.
        /// Keeping it open prevents update operations after option package import.
        /// </remarks>
        /// <param name="packagePath">Physical path of the option package or catalog.</param>
        /// <returns>Class object store for option package or catalog.</returns>
        IObjectStore LoadCatalogFromPackage([NotNull] string packagePath);
    }
}
