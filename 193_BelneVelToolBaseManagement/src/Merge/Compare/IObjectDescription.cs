/*
 * Exposes read-only comparison data for an object: name, icon, origin frame, mounting position and
 * default load data.
 */
namespace BelneVel.ToolBaseManagement.Merge.Compare
{
  using Atoms.Kinematic;
  using Atoms.PhysicalObject;

  public interface IObjectDescription
  {
    LoadData DefaultLoadData { get; }

    string DisplayName { get; }

    MountingPositions MountingPosition { get; }

    Frame Origin { get; }

    object Icon { get; }
  }
}
