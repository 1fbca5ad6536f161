using System;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.WorkVisual
{
  /// <summary>
  /// Event data for the <see cref="IWorkVisualOptionCatalogLoader.CatalogLoaded"/> event.
  /// </summary>
  public class CatalogLoadedEventArgs : EventArgs
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CatalogLoadedEventArgs"/> class.
    /// </summary>
    /// <param name="currentlyLoadedCatalogs">
    /// The number of currently loaded catalogs.
    /// </param>
    /// <param name="loadedOptionCatalog">
    /// The loaded option catalog.
    /// </param>
    /// <param name="remainingCatalogsToBeLoaded">
    /// The number of remaining catalogs to be loaded.
    /// </param>
    /// <exception cref="System.ArgumentOutOfRangeException">
    /// <paramref name="currentlyLoadedCatalogs"/> is less than or equal to zero.
    /// Or
    /// <paramref name="remainingCatalogsToBeLoaded"/> is less than zero.
    /// </exception>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="loadedOptionCatalog"/> is <see langword="null"/>.
    /// </exception>
    public CatalogLoadedEventArgs(int currentlyLoadedCatalogs,
      [NotNull] IWorkVisualCachedOptionCatalog loadedOptionCatalog, int remainingCatalogsToBeLoaded)
    {
      // At least one catalog has been loaded when this event is raised, so a count of zero is
      // rejected; the first event carries 1.
      if (currentlyLoadedCatalogs <= 0)
      {
        throw new ArgumentOutOfRangeException("currentlyLoadedCatalogs");
      }

      // Zero is allowed and marks the last catalog; e.g. 3 of 3 loaded gives 3 and 0.
      if (remainingCatalogsToBeLoaded < 0)
      {
        throw new ArgumentOutOfRangeException("remainingCatalogsToBeLoaded");
      }

      // All three values are fixed at construction, so one instance describes a single progress
      // step.
      this.CurrentlyLoadedCatalogs = currentlyLoadedCatalogs;
      this.LoadedOptionCatalog = loadedOptionCatalog ?? throw new ArgumentNullException("loadedOptionCatalog");
      this.RemainingCatalogsToBeLoaded = remainingCatalogsToBeLoaded;
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets the number of currently loaded catalogs.
    /// </summary>
    /// <value>The number of catalogs loaded so far.</value>
    public int CurrentlyLoadedCatalogs
    {
      get;
    }

    /// <summary>
    /// Gets the loaded option catalog.
    /// </summary>
    /// <value>The last loaded option catalog.</value>
    public IWorkVisualCachedOptionCatalog LoadedOptionCatalog
    {
      get;
    }

    /// <summary>
    /// Gets the number of remaining catalogs to be loaded.
    /// </summary>
    /// <value>The number of catalogs which are not yet loaded.</value>
    public int RemainingCatalogsToBeLoaded
    {
      get;
    }
    #endregion
  }
}
