/*
 * Device that also lists its axes and can remove itself.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingMachine : IScriptingDevice
  {
    IEnumerable<IScriptingMachineAxis> Axes { get; }

    void Remove();
  }
}
