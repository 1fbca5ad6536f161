/*
 * Axis with a display name, its drives and a master drive.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingMachineAxis : IScriptingObject
  {
    string DisplayName { get; }

    IEnumerable<IScriptingDrive> Drives { get; }

    IScriptingDrive MasterDrive { get; }
  }
}
