/*
 * Kinds of file change: renamed, deleted or added.
 */
namespace BelneVel.EditorsAdapter.Common
{
  public enum FileChangeType
  {
    Renamed = 0,
    Deleted = 1,
    Added = 2
  }
}
