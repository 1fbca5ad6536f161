/*
 * Enumerable controller collection, indexed by position or name, with add by name optionally with
 * a catalog name, and remove returning a bool.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingControllersCollection : IEnumerable<IScriptingController>
  {
    IScriptingController this[int index] { get; }

    IScriptingController this[string name] { get; }

    IScriptingController Add(string name);

    IScriptingController Add(string name, string catalogName);

    bool Remove(string name);
  }
}
