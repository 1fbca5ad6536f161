/*
 * Lists the two mounting positions; Flange is zero and thus the default.
 */
namespace BelneVel.ToolBaseManagement.Merge.Compare
{
  public enum MountingPositions
  {
    Flange,
    World
  }
}
