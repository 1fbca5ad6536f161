/*
 * Adds nothing to PhysicalObjectDescription. Because Equals(object) requires the same runtime
 * type, a machine description never equals a plain physical object description with the same
 * values.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.ToolBaseManagement.Merge.Compare;

namespace BelneVel.ToolBaseManagement.Merge.ViewModel {
  public class MachineDescription : PhysicalObjectDescription {
    public MachineDescription(string displayName, Frame origin, LoadData defaultLoadData, MountingPositions mountingPosition) 
      : base(displayName, origin, defaultLoadData, mountingPosition) {
    }
  }
}
