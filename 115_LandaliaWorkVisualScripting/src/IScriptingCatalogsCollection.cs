/*
 * Enumerable catalog collection that is itself a scripting object, looked up by name, with a
 * directory path, a count, and add, contains and remove by name.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingCatalogsCollection : IScriptingObject, IEnumerable<IScriptingCatalog>
  {
    string CatalogDirectory { get; }

    int Count { get; }

    IScriptingCatalog this[string name] { get; }

    IScriptingCatalog Add(string catalogName);

    bool Contains(string catalogName);

    bool Remove(string catalogName);
  }
}
