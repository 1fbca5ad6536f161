/*
 * Collection of a controller's options, indexed by position or name, with add and remove by name
 * and membership tests with or without a version.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting
{
  public interface IControllerOptionsScripting : IEnumerable<IScriptingOption>
  {
    IScriptingOption Add(string name);

    bool Contains(string name);

    bool Contains(string name, string version);

    void Remove(string name);

    int Count { get; }

    IScriptingOption this[int index] { get; }

    IScriptingOption this[string name] { get; }
  }
}
