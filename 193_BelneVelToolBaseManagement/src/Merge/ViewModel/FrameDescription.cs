/*
 * Value description of a named frame together with the object description it belongs to, used as a
 * parent description. Equality and hashing use the display name, the frame and the object
 * description, and exclude the settable Icon.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.ToolBaseManagement.Merge.Compare;

namespace BelneVel.ToolBaseManagement.Merge.ViewModel {
  public class FrameDescription : IParentDescription {
    public FrameDescription(string displayName, Frame frame, IObjectDescription objectDescription) {
      DisplayName = displayName;
      Frame = frame;
      ObjectDescription = objectDescription;
    }

    public string DisplayName { get; }

    public Frame Frame { get; }

    public IObjectDescription ObjectDescription { get; }

    public object Icon { get; set; }

    public override bool Equals(object obj) {
      if (obj == null)
        return false;

      if (ReferenceEquals(this, obj)) 
        return true;
      if (obj.GetType() != GetType()) 
        return false;

      return Equals((FrameDescription) obj);
    }

    public override int GetHashCode() {
      unchecked {
        // Each field is folded in with a factor of 397, and null strings or descriptions
        // contribute 0. The unchecked block lets the products wrap on overflow.
        return (((DisplayName?.GetHashCode() ?? 0) * 397) ^ Frame.GetHashCode()) * 397 ^ (ObjectDescription?.GetHashCode() ?? 0);
      }
    }

    /// <summary>
    /// This typed overload is private and is reached only from Equals(object) after the null and
    /// type checks, so other is never null here.
    /// </summary>
    private bool Equals(FrameDescription other) {
      return string.Equals(DisplayName, other.DisplayName) && Frame.Equals(other.Frame) &&
             Equals(ObjectDescription, other.ObjectDescription);
    }
  }
}
