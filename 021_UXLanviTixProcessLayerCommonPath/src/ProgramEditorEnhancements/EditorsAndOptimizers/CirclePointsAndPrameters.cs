/*
 * Bundles circle parameters with the three snapper positions they belong to, so they can be passed
 * around as one value.
 */
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
  internal struct CirclePointsAndPrameters
  {
    public CircleParameters circleParameters;
    public ISnapperPosition pos1;
    public ISnapperPosition pos2;
    public ISnapperPosition pos3;
  }
}
