using System;
using System.Threading.Tasks;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.WorkVisual
{
    /// <summary>
    ///     Provides options for loading the catalog of a option package with different levels of time consume.
    /// </summary>
    /// <remarks>
    ///     Catalog loading strategy:
    ///     <para>
    ///         Level 1 - Cheapest (Fast, low memory consume, no content of catalog accessible):
    ///         <see cref="IWorkVisualOptionCatalogLoader.LoadAczCatalogFromPackage" />, only checks the availability of
    ///         the file within the package
    ///     </para>
    ///     <para>
    ///         Level 2 - Moderate (Normal, normal memory consume, content of catalog
    ///         accessible):
    ///         <see cref="IWorkVisualOptionCatalogLoader.LoadCatalogFromPackage" />, extracts the catalog from the
    ///         package to a temporary directory and loads it
    ///     </para>
    ///     <para>
    ///         Level 3 - Cache (Latent!, high memory consume, content of catalog
    ///         accessible):
    ///         <see cref="IWorkVisualCatalogStoreCache.ForceLoadAllCachedCatalogAsync" />, uses the cached
    ///         extracted/loaded catalog with <see cref="IWorkVisualCatalogStoreCache" />.
    ///     </para>
    /// </remarks>
    public interface IWorkVisualCatalogStoreCache : IDisposable
    {
        /// <summary>
        ///     Counts the number of actual opened catalogs within our cache
        /// </summary>
        int CurrentlyOpenedCatalogs { get; }

        /// <summary>
        ///     Counts the total number of catalogs that has been loaded (only incremented)
        /// </summary>
        int TotalLoadedCatalogs { get; }

        /// <summary>
        ///     Forces reloading of the catalogs within the caching (m_catalogCache) within a different thread.
        /// </summary>
        Task ForceLoadAllCachedCatalogAsync();

        /// <summary>
        ///     Forces loading of the catalogs within the caching (m_catalogCache) within the context of the loading session.
        /// </summary>
        /// <remarks>
        ///     With this method it is possible to force loading of multiple catalogs within one session!
        /// </remarks>
        WorkVisualOptionCatalogStoreCache.CatalogLoadingSession ForceLoadAllCachedCatalogAsyncWithDeferredLoading();

        /// <summary>
        ///     Loads a catalog from the cache.
        /// </summary>
        /// <param name="optionPackagePath">Path to the option package.</param>
        /// <param name="optionPackageName">The name of the option package(to be checked with the one specified in manifest).</param>
        /// <param name="version">The version of the option package(to be checked with the one special within the manifest).</param>
        IWorkVisualCachedOptionCatalog LoadCatalogFromCache(string optionPackagePath, string optionPackageName,
                                                    System.Version version);

        /// <summary>
        ///     Stops all ongoing extraction/loading catalog tasks
        /// </summary>
        void Stop();

        /// <summary>
        ///     Stops all ongoing extraction/loading catalog tasks asynchronously
        /// </summary>
        /// <returns>asynchronous task</returns>
        Task StopAsync();

        /// <summary>
        ///     Tries to remove a cached catalog (package).
        /// </summary>
        /// <param name="optionPackagePath">Path of the option package.</param>
        /// <param name="optionPackageName">The name of the option package (to be checked with the one within the manifest).</param>
        /// <param name="version">The version of the package (to be checked with the one within the manifest).</param>
        /// <returns>Gibt bei Erfolg <see langword="true" /> und bei Misserfolg <see langword="false" /> zurueck</returns>
        bool TryRemoveFromCache(string optionPackagePath, string optionPackageName, System.Version version);
    }
}
