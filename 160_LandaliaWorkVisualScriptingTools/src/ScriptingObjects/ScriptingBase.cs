/*
 * Wraps one base reference for scripts and narrows the inherited Move to an index that is
 * positive, within the configured base count and listed as available.
 */
using System;
using System.Linq;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.Scripting.ToolsAndBases.ScriptingObjects
{
  internal class ScriptingBase : ScriptingFrameTcpBase, IScriptingBase
  {
    public ScriptingBase(IContainer container, IFrameTcpBaseReference reference, IToolBaseManagement toolBaseManagement)
      : base(container, reference, toolBaseManagement)
    {
    }

    public override void Move(int index)
    {
      if (index <= 0)
        throw new ArgumentOutOfRangeException(nameof(index), "Base index must be greater than 0.");

      // With 10 bases configured, index 10 passes and 11 throws.
      if (ToolBaseManagement.GetBasesCount(Reference.Controller) < index)
        throw new ArgumentOutOfRangeException(nameof(index), "Base index must be less than the configured maximum bases count.");

      // Throws unless index is in the available list; an empty list rejects every index.
      if (ToolBaseManagement.GetBaseAvailableIndixes(Reference.Controller).All(i => i != index))
        throw new InvalidOperationException("Base index already in use.");

      base.Move(index);
    }
  }
}
