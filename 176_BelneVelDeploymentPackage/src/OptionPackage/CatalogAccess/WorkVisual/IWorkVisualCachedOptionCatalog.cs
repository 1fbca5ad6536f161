using System.Threading.Tasks;
using BelneVel.Atoms.Device;
using Syritia.ObjectStore.Model;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.WorkVisual
{
    /// <summary>
    ///     Liefert aus dem Paketcache einen Katalog und die dazugehörige Paketbeschreibung zurück
    /// </summary>
    public interface IWorkVisualCachedOptionCatalog
    {
        /// <summary>
        ///     Gets the catalog store cache instance.
        /// </summary>
        ICatalog Catalog { get; }

        /// <summary>
        ///     Gets the file path of the catalog file.
        /// </summary>
        string CatalogPath { get; }

        /// <summary>
        ///     Gets the option description instance.
        /// </summary>
        IOptionDescription OptionDescription { get; }

        /// <summary>
        ///     Gets the path of the option package file.
        /// </summary>
        string OptionPackagePath { get; }

        /// <summary>
        ///     Copy the catalog (\Catalog\Catalog.afc) a destination directory.
        /// </summary>
        /// <param name="targetDirectory">The target directory to copy to.</param>
        void CopyCatalog(string targetDirectory);

        /// <summary>
        ///     Forces to load the catalog within the same thread that is calling the method.
        /// </summary>
        /// <returns>Result value (Loaded,AlreadyLoaded,Canceled)</returns>
        CatalogLoadingResult ForceLoad();

        /// <summary>
        ///     Forces to load the catalog within be preformed asynchronously.
        /// </summary>
        /// <returns>Result value (Loaded,AlreadyLoaded,Canceled)</returns>
        Task<CatalogLoadingResult> ForceLoadAsync();
        /// <summary>
        /// Loads the catalog as part of a shared loading session, so several catalogs can be loaded
        /// in one session, as with ForceLoadAllCachedCatalogAsyncWithDeferredLoading. Unlike
        /// ForceLoadAsync, no CatalogLoadingResult is returned.
        /// </summary>
        Task ForceLoadAsyncWithSession(WorkVisualOptionCatalogStoreCache.CatalogLoadingSession loadingSession);
    }
}
