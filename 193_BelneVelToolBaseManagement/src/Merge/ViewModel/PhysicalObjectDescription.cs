/*
 * Value description of a physical object: its display name, origin frame, default load data and
 * mounting position. Equality and hashing use these four values and exclude the settable Icon.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.ToolBaseManagement.Merge.Compare;

namespace BelneVel.ToolBaseManagement.Merge.ViewModel {
  public class PhysicalObjectDescription : IObjectDescription {
    public PhysicalObjectDescription(string displayName, Frame origin, LoadData defaultLoadData, MountingPositions mountingPosition) {
      DisplayName = displayName;
      Origin = origin;
      DefaultLoadData = defaultLoadData;
      MountingPosition = mountingPosition;
    }

    public LoadData DefaultLoadData { get; }

    public string DisplayName { get; }

    public MountingPositions MountingPosition { get; }

    public Frame Origin { get; }

    public object Icon { get; set; }

    /// <summary>
    /// This typed overload does not check runtime types. A PhysicalObjectDescription and a
    /// MachineDescription with equal values therefore match here, even though Equals(object)
    /// rejects them.
    /// </summary>
    public bool Equals(PhysicalObjectDescription other) {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other)) 
        return true;

      return DefaultLoadData.Equals(other.DefaultLoadData) && 
             string.Equals(DisplayName, other.DisplayName) && 
             MountingPosition == other.MountingPosition && 
             Origin.Equals(other.Origin);
    }

    public override bool Equals(object obj) {
      if (obj == null)
        return false;

      if (ReferenceEquals(this, obj)) 
        return true;
      
      if (obj.GetType() != GetType()) 
        return false;

      return Equals((PhysicalObjectDescription) obj);
    }

    public override int GetHashCode() {
      unchecked {
        // The fields are folded in with a factor of 397 under unchecked arithmetic, so overflow
        // wraps. A null DisplayName contributes 0, and MountingPosition enters through its int
        // value.
        var hashCode = DefaultLoadData.GetHashCode();
        hashCode = (hashCode*397) ^ (DisplayName?.GetHashCode() ?? 0);
        hashCode = (hashCode*397) ^ (int)MountingPosition;
        hashCode = (hashCode*397) ^ Origin.GetHashCode();
        return hashCode;
      }
    }
  }
}
