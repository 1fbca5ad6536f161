/*
 * Abstract base for option catalog lookups. It provides one lazily created catalog store and a
 * helper that empties and disposes a collection of loaded catalogs; subclasses supply the lookup
 * and Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using Syritia.ObjectStore;

using BelneVel.Atoms.Device;


namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess
{
  public abstract class ControllerOptionCatalogAccess : IOptionCatalogAccess
  {
    protected ControllerOptionCatalogAccess([NotNull]IObjectStoreManager objectStoreManager)
    {
      if (objectStoreManager == null) throw new ArgumentNullException("objectStoreManager");
      this.objectStoreManager = objectStoreManager;
    }

    /// <summary>
    /// The backing field is static, so all instances of all subclasses share one store. That store
    /// is built with the manager of whichever instance reads this property first.
    /// </summary>
    protected IOptionCatalogStore CatalogStore
    {
      get
      {
        if (catalogStore == null)
          catalogStore = new OptionCatalogStoreCache(objectStoreManager);
        return catalogStore;
      }
    }

    #region Abstract methods
    public abstract IOptionDescription GetOptionFromCatalog(string identifier);
    #endregion

    #region Static Methods
    protected static void DisposeAndRemoveCatalogs(ICollection<ILoadedOptionCatalog> loadedCatalogs)
    {
      if (loadedCatalogs == null)
        return;

      // Each entry is removed before it is disposed, so a throwing Dispose leaves only the
      // unvisited entries behind. Null entries are just removed.
      while (loadedCatalogs.Any())
      {
        var first = loadedCatalogs.First();
        loadedCatalogs.Remove(first);

        if (first != null)
          first.Dispose();
      }
    }
    #endregion

    #region Implementation of IDisposable

    public abstract void Dispose();

    #endregion

    #region Data members

    private static OptionCatalogStoreCache catalogStore;
    private readonly IObjectStoreManager objectStoreManager;

    #endregion
  }
}
