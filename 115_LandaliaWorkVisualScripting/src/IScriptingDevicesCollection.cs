/*
 * Enumerable device collection that is itself a scripting object, indexed by position or name.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingDevicesCollection : IScriptingObject, IEnumerable<IScriptingDevice>
  {
    IScriptingDevice this[int index] { get; }

    IScriptingDevice this[string name] { get; }
  }
}
