/*
 * Read-only script view of one catalog: Name and Version pass through, and FullName is the
 * connection string only when the catalog is also an IDomainRoot, otherwise null.
 */
using System;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
  public class ScriptingCatalog : IScriptingCatalog
  {
    private readonly ICatalog catalog;

    public ScriptingCatalog([NotNull] ICatalog catalog)
    {
      if (catalog == null)
        throw new ArgumentNullException(nameof(catalog));

      this.catalog = catalog;
    }

    public string Name
    {
      get { return catalog.DisplayName; }
    }

    public string FullName
    {
      get { return (catalog as IDomainRoot)?.ConnectionString; }
    }

    public Version Version
    {
      get { return catalog.Version; }
    }
  }
}
