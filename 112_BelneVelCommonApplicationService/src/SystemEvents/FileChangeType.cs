/*
 * Kinds of file change, with Unknown as the default value 0.
 */
namespace BelneVel.Common.ApplicationServices.SystemEvents {
  public enum FileChangeType {
    Unknown,
    Created,
    Deleted,
    Changed
  }
}
