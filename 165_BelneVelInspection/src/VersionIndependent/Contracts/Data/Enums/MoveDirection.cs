/*
 * Direction to move an item; EnumMember exposes each value to data contract serialization.
 */
using System.Runtime.Serialization;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums
{
  public enum MoveDirection
  {
    [EnumMember] None,
    [EnumMember] Up,
    [EnumMember] Down
  }
}
