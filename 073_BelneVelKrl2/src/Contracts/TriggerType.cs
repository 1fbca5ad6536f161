/*
 * Trigger kinds. Invalid is 0, and WhenDistance is another name for Distance, 2.
 */
namespace BelneVel.Krl2.Contracts
{
  public enum TriggerType
  {
    Invalid,
    Path,
    Distance,
    WhenDistance = Distance
  }
}
