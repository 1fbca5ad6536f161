/*
 * Describes a parent for comparison by its display name, frame, icon and the IObjectDescription it
 * holds.
 */
namespace BelneVel.ToolBaseManagement.Merge.Compare
{
  using Atoms.Kinematic;

  public interface IParentDescription
  {    
    string DisplayName { get; }

    Frame Frame { get; }

    IObjectDescription ObjectDescription { get; }
    object Icon { get; }
  }
}
