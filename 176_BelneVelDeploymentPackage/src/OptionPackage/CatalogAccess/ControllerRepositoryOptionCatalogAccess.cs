/*
 * Looks options up in a repository folder that holds one subfolder per identifier. Each package's
 * catalog is loaded through the shared catalog store and its description is cached by identifier.
 * Loaded catalogs are kept until Dispose, which disposes them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using BelneVel.Atoms.Device;

using Syritia.ObjectStore;


namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess
{
  public class ControllerRepositoryOptionCatalogAccess : ControllerOptionCatalogAccess
  {
    public ControllerRepositoryOptionCatalogAccess(string optionPackageRepositoryDirectory,
                                                   IObjectStoreManager objectStoreManager)
    : base(objectStoreManager)
    {
      this.optionPackageRepositoryDirectory = optionPackageRepositoryDirectory;
    }

    #region Implementation of IDisposable

    public override void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region Implementation of IOptionCatalogAccess

    /// <summary>
    /// Example: identifier X in repository R maps to R/X/X.kop. A missing file or a null catalog
    /// returns null without caching, so the identifier is tried again on the next call.
    /// </summary>
    public override IOptionDescription GetOptionFromCatalog(string identifier)
    {
      if (optionsByIdentifier.ContainsKey(identifier))
        return optionsByIdentifier[identifier];

      var optionPackagePath = Path.Combine(optionPackageRepositoryDirectory,
                                           Path.Combine(identifier, string.Format("{0}.kop", identifier)));

      if (File.Exists(optionPackagePath))
      {
        var loadedCatalog = CatalogStore.LoadCatalog(optionPackagePath);
        if (loadedCatalog != null)
        {
          if (loadedOptionCatalogs.Contains(loadedCatalog) == false)
            loadedOptionCatalogs.Add(loadedCatalog);

          // Reading OptionDescription waits for the catalog's background open. If that open
          // failed, it throws, and the catalog stays in the list with no cache entry.
          optionsByIdentifier.Add(identifier, loadedCatalog.OptionDescription);
          return loadedCatalog.OptionDescription;
        }
      }

      return null;
    }

    #endregion

    private void Dispose(bool disposing)
    {
      if (disposed)
        return;

      if (disposing)
      {
        DisposeAndRemoveCatalogs(loadedOptionCatalogs);
      }

      disposed = true;
    }

    #region Data members

    private readonly ICollection<ILoadedOptionCatalog> loadedOptionCatalogs = new Collection<ILoadedOptionCatalog>();
    private readonly string optionPackageRepositoryDirectory;
    private readonly Dictionary<string, IOptionDescription> optionsByIdentifier =
      new Dictionary<string, IOptionDescription>();

    private bool disposed;

    #endregion
  }
}
