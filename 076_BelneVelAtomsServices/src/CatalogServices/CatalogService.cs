/*
 * Exposes the catalogs of an object store's open solution: lookup, adding by path and removal by
 * id go to the solution, while element queries walk catalog children and the folders below them.
 * GetElements<T>() keeps one list of found elements per requested type, guarded by a lock on the
 * cache dictionary. Before each cached read, CheckCacheRefresh compares a key built by
 * GetCatalogsKey from hash codes of the working project and catalogs with the last key seen, and
 * clears the cache when they differ. Closing the solution clears the cache too. GetInstance keeps
 * one shared instance and swaps it for a new one when a different object store is passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil;

namespace BelneVel.AtomsServices.CatalogServices
{
  public class CatalogService : LightWeightService, ICatalogService
  {
    /// <summary> Gets the catalog extension. 
    /// </summary>
    /// <value> The catalog extension. </value>
    public string CatalogExtension
    {
      get { return this.ObjectStore.Configuration.CatalogExtension; }
    }

    //-------------------------------------------------------------------------
    /// <summary> Property for startup path needed for further developments.
    /// </summary>
    /// <value> The startup path. </value>
    public string StartupPath { get; private set; }

    /// <summary>
    ///   Gets or sets the object store. Property is readonly either internate setter.
    /// </summary>
    /// <value>The object store.</value>
    internal IObjectStore ObjectStore { get; private set; }

    /// <summary>
    ///   A key to check the cache refresh. Will be different in case of different catalogs, Project catalogs etc.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <returns>A checkable key.</returns>
    public static string GetCatalogsKey(IObjectStore objectStore)
    {
      // With a working project hashing to 123 and two catalogs hashing to 45 and 67, the key is
      // "123;45,67,", in the order Catalogs.Values yields them. A closed solution or a null
      // catalog map gives an empty string.
      var sb = new System.Text.StringBuilder();
      if (objectStore.Solution.IsOpen && objectStore.Solution.Catalogs != null)
      {
        if (objectStore.Solution.WorkingProject != null)
          sb.Append(objectStore.Solution.WorkingProject.GetHashCode() + ";");
        foreach (var item in objectStore.Solution.Catalogs.Values)
        {
          sb.Append(item.GetHashCode() + ",");
        }
      }
      return sb.ToString();
    }

    public CatalogService(IServiceProvider serviceProvider, [NotNull] IObjectStore objectStore)
      : base(serviceProvider)
    {
      if (objectStore == null)
      {
        throw new ArgumentNullException("objectStore");
      }

      this.ObjectStore = objectStore;
      this.ObjectStore.Solution.SolutionClosed += this.OnSolutionClosed;
      this.elementsCache = new Dictionary<Type, IList<INamedDomainObject>>();
      // With no entry assembly, StartupPath stays null and GetCatalogsPath returns the configured
      // directory unchanged.
      var assemblyLocation = Assembly.GetEntryAssembly();
      if (assemblyLocation != null)
      {
        this.StartupPath = Path.GetDirectoryName(assemblyLocation.Location);
      }
    }

    //-------------------------------------------------------------------------
    /// <summary>
    ///   Gets the instance.
    /// </summary>
    /// <param name="serviceProvider">The service provider.</param>
    /// <param name="objectStore">The object store.</param>
    public static CatalogService GetInstance(IServiceProvider serviceProvider, IObjectStore objectStore)
    {
      // A call with another object store replaces the shared instance; callers holding the earlier
      // instance keep it with its own store.
      if (instance != null && !instance.ObjectStore.Equals(objectStore))
      { 
        return instance = new CatalogService(serviceProvider, objectStore);
      }

      return instance ?? (instance = new CatalogService(serviceProvider, objectStore));
    }

    public bool ContainsCatalog(ICatalog catalog)
    {
      return this.ObjectStore.Solution.Catalogs.Values.Contains(catalog);
    }

    public bool ContainsCatalog(string id)
    {
      return this.ObjectStore.Solution.Catalogs.ContainsKey(id);
    }

    public ICatalog AddCatalog(ICatalog catalog)
    {
      throw new NotSupportedException();
    }

    public ICatalog AddCatalog(string path)
    {
      return this.ObjectStore.Solution.AddCatalog(path);
    }

    public bool RemoveCatalog(string id)
    {
      var retVal = false;
      // Returns true only when the id is known and its catalog is non-null; an unknown id leaves
      // the solution untouched.
      if (this.ContainsCatalog(id))
      {
        var catalog = this.GetCatalog(id);
        if (catalog != null)
        {
            this.ObjectStore.Solution.RemoveCatalog(catalog);
          retVal = true;
        }
      }
      return retVal;
    }

    public ICatalog GetCatalog(string id)
    {
      if (!this.ContainsCatalog(id))
      {
        return null;
      }

      return this.ObjectStore.Solution.Catalogs[id];
    }

    public T GetElement<T>(string elementId, ICatalog catalog) where T : class, INamedDomainObject
    {
      return GetElementFromChildren<T>(catalog.Children, elementId);
    }

    public T GetElement<T>(string elementId, string catalogId) where T : class, INamedDomainObject
    {
      if (!this.ContainsCatalog(catalogId))
        return null;
      return this.GetElement<T>(elementId, this.GetCatalog(catalogId));
    }

    /// <summary>Gets the elements from a catalog.
    /// </summary>
    /// <param name="catalogId">The catalog id.</param>
    public IEnumerable<T> GetElements<T>(string catalogId) where T : class, INamedDomainObject
    {
      // Filters the cross-catalog cache instead of walking one catalog, so the same refresh rules
      // apply. The comparison with catalogId is an exact, case-sensitive match, and nothing runs
      // until enumeration starts.
      foreach (var element in this.GetElements<T>())
      {
        if (element.GetOriginalCatalogName() == catalogId)
        {
          yield return element;
        }
      }
    }

    /// <summary> Gets the file or directory name with the correct cell catalog extension.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <exception cref="System.ArgumentException">Value cannot be null or whitespace.;name</exception>
    public string GetCatalogNameWithExtension([NotNull] string name)
    {
      if (string.IsNullOrWhiteSpace(name))
      {
        throw new ArgumentException("Value cannot be null or whitespace.", "name");
      }
      // Path.ChangeExtension replaces or appends the configured extension: with extension "abc",
      // "Cell.old" and "Cell" both give "Cell.abc".
      return Path.ChangeExtension(name, this.GetCatalogExtension());
    }

    /// <summary> Gets the catalogs path.
    /// </summary>
    public string GetCatalogsPath()
    {
      // A relative directory is resolved against the application folder, e.g. startup path
      // "C:\App" and "Catalogs" give "C:\App\Catalogs". A rooted directory, or a null startup
      // path, returns the configured value as is.
      return this.StartupPath == null || Path.IsPathRooted(this.ObjectStore.Configuration.DefaultCatalogDirectory)
        ? this.ObjectStore.Configuration.DefaultCatalogDirectory
        : Path.Combine(this.StartupPath, this.ObjectStore.Configuration.DefaultCatalogDirectory);
    }

    /// <summary> Gets the catalog extension from the configuration.
    /// </summary>
    public string GetCatalogExtension()
    {
      return this.ObjectStore.Configuration.CatalogExtension;
    }

    #region Element Caching for optimize the catalog gallery navigation

    /// <summary>
    /// Maps a requested element type to every object of that type found across all catalogs; it is
    /// read and cleared only under a lock on itself.
    /// </summary>
    private readonly Dictionary<Type, IList<INamedDomainObject>> elementsCache;

    /// <summary>
    /// Returns the DomainObjects of type T of all catalogs
    /// </summary>
    public IEnumerable<T> GetElements<T>() where T : class, INamedDomainObject
    {
      IList<INamedDomainObject> elements;
      lock (this.elementsCache)
      {
        // Runs inside the lock because CheckCacheRefresh takes no lock of its own and may clear
        // the dictionary.
        this.CheckCacheRefresh();
        if (!this.elementsCache.TryGetValue(typeof(T), out elements))
        {
          elements = new List<INamedDomainObject>();
          foreach (var catalog in this.ObjectStore.Solution.Catalogs.Values)
          {
            AddElementsOfType<T>(catalog.Children, elements);
          }

          this.elementsCache.Add(typeof(T), elements);
        }
      }

      // Callers share the cached list through a lazy Cast. A later clear removes the dictionary
      // entry but leaves lists already handed out unchanged.
      return elements.Cast<T>();
    }
    #endregion

    #region GetElements

    private static void AddElementsOfType<T>(IEnumerable<IObject> children, IList<INamedDomainObject> elements) where T : INamedDomainObject
    {
      foreach (var child in children)
      {
        // A child of type T is taken as is and, even if it is also a folder, is not searched
        // further.
        if (child is T)
        {
          elements.Add((INamedDomainObject)child);
        }
        else if (child is IFolder)
        {
          AddElementsOfType<T>(((IFolder)child).Children, elements);
        }
      }
    }
    #endregion

    #region GetElement

    /// <summary>
    /// Depth-first search in children order, where the first hit wins. Each object of type T is
    /// tested on its default name, then Name, then ProductName for kinematic machines, so an
    /// earlier sibling matching on Name beats a later one matching on default name.
    /// </summary>
    private static T GetElementFromChildren<T>(IEnumerable<IObject> children, string name) where T : class, INamedDomainObject
    {
      foreach (var child in children)
      {
        var element = child as T;
        if (element != null)
        {
          if (element.DefaultName() == name)
          {
            return element;
          }
          else if (element.Name == name)
          {
            return element;
          }
          else if (element is IKinematicMachine && ((IKinematicMachine)element).ProductName == name)
          {
            return element;
          }
        }
        else if (child is IFolder)
        {
          var elementFromfolder = GetElementFromChildren<T>(((IFolder)child).Children, name);
          if (elementFromfolder != null)
            return elementFromfolder;
        }
      }

      return null;
    }
    #endregion

    #region Cache refresh
    private void CheckCacheRefresh()
    {
      var refreshKey = GetCatalogsKey(this.ObjectStore);
      // lastCacheKey starts null, so the first call always records a key, even an empty one.
      if (refreshKey == this.lastCacheKey)
      {
        return;
      }

      this.elementsCache.Clear();
      this.lastCacheKey = refreshKey;
    }

    private void OnSolutionClosed(object sender, EventArgs e)
    {
      // Uses the same lock as GetElements, so clearing never overlaps a rebuild. lastCacheKey is
      // kept, and the next read simply finds an empty cache.
      lock (this.elementsCache)
      {
        this.elementsCache.Clear();
      }
    }
    #endregion

    #region Singleton CatalogService

    /// <summary>
    /// Shared instance for GetInstance; the public constructor can still create others beside it.
    /// </summary>
    private static CatalogService instance;

    private string lastCacheKey;
    #endregion
  }
}
