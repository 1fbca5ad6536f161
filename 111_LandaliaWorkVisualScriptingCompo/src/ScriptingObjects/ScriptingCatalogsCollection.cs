/*
 * Script-facing collection of the catalogs in the object store's current solution. Nearly every
 * member first requires an open solution and throws ScriptException otherwise, while Count reports
 * 0 instead. Add turns a catalog name into a file path under the application's Catalogs directory,
 * appending the store's catalog extension when it is missing, and then asks the solution to add
 * that file. Lookup and removal go by name in the solution's catalog map, and each result is
 * wrapped in a new ScriptingCatalog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
  public class ScriptingCatalogsCollection : ScriptingObject, IScriptingCatalogsCollection
  {
    private readonly ILogger logger = LoggerFactory.GetLogger<ScriptingCatalogsCollection>();
      
    public ScriptingCatalogsCollection([NotNull] IContainer container, [NotNull] IObjectStore objectStore) : base(container, objectStore)
    {
      if (objectStore == null)
        throw new ArgumentNullException(nameof(objectStore));

      this.ObjectStore = objectStore;
    }
    
    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    public IEnumerator<IScriptingCatalog> GetEnumerator()
    {
      // This method is not an iterator, so the open-solution check runs as soon as GetEnumerator
      // is called, not on the first MoveNext.
      if (!this.ObjectStore.Solution.IsOpen)
        throw new ScriptException("Access to solution catalogs is only possible when a solution is open");

      return this.ObjectStore.Solution.Catalogs.Values.Select(c => new ScriptingCatalog(c)).GetEnumerator();
    }

    public bool Contains(string catalogName)
    {
      if (!this.ObjectStore.Solution.IsOpen)
        throw new ScriptException("Access to solution catalogs is only possible when a solution is open");

      var result = this.ObjectStore.Solution.IsOpen && this.ObjectStore.Solution.Catalogs.ContainsKey(catalogName);
      logger.Debug($"Contains catalog returned '{result}'.");
      return result;
    }

    public IScriptingCatalog Add(string catalogName)
    {
      if (!this.ObjectStore.Solution.IsOpen)
        throw new ScriptException("Access to solution catalogs is only possible when a solution is open");

      var fileName = this.GetCatalogPath(catalogName);
      var catalog = this.ObjectStore.Solution.AddCatalog(fileName);
      this.logger.Debug($"Added catalog {catalog} to solution");
      return new ScriptingCatalog(catalog);
    }
    
    /// <summary>
    /// Built from the application startup path on every read.
    /// </summary>
    public string CatalogDirectory => Path.Combine(ApplicationPaths.StartupPath, "Catalogs");

    public bool Remove(string catalogName)
    {
      if (!this.ObjectStore.Solution.IsOpen)
        throw new ScriptException("Access to solution catalogs is only possible when a solution is open");

      var result = this.ObjectStore.Solution.Catalogs.Remove(catalogName);
      logger.Debug($"Remove catalog for catalog name {catalogName} returned '{result}'.");
      return result;
    }

    public IScriptingCatalog this[string name]
    {
      get
      {
        if (!this.ObjectStore.Solution.IsOpen)
          throw new ScriptException("Access to solution catalogs is only possible when a solution is open");

        return new ScriptingCatalog(this.ObjectStore.Solution.Catalogs[name]);
      }
    }

    public int Count
    {
      get
      {
        // Count is the only member that tolerates a closed solution.
        if (!this.ObjectStore.Solution.IsOpen)
          return 0;

        return this.ObjectStore.Solution.Catalogs.Count;
      }
    }

    /// <summary>
    /// Gets the object store this scripting object internally uses.
    /// </summary>
    public IObjectStore ObjectStore { get; }

    private string GetCatalogPath(string catalogName)
    {
      var fileExtension = this.ObjectStore.Configuration.CatalogExtension;
      var fileName = catalogName;
      // The extension test ignores case, so a name that already ends in the extension in any
      // casing is kept as it is. Otherwise the extension is appended: if the extension were .abc,
      // Motors would become Motors.abc inside CatalogDirectory.
      if (!catalogName.EndsWith(fileExtension, StringComparison.InvariantCultureIgnoreCase))
      {
        fileName = catalogName + fileExtension;
      }

      return Path.Combine(this.CatalogDirectory, fileName);
    }
  }
}
