namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.WorkVisual
{
    /// <summary>
    /// Reports the load result status of the catalog that is loaded my our catalog store cache.
    /// Used by the <see cref="IWorkVisualCachedOptionCatalog"/> interface.
    /// </summary>
    public enum CatalogLoadingResult
    {
        /// <summary>
        /// Indicates that the catalog could load successfully without any errors.
        /// </summary>
        Loaded = 0,

        /// <summary>
        /// Indicates that the catalog could be loaded, but was already in the cache, so no catalog loading took place.
        /// </summary>
        AlreadyLoaded = 1,
        
        /// <summary>
        /// Indicates if the load process of the catalog has been cancelled (via the caller thread).
        /// </summary>
        Canceled = 2
    }
}
