/*
 * Relative motion kinds. Unselected is an alias of None at 0, and Trans and Rot are 3 and 4.
 */
namespace BelneVel.Krl2.Contracts
{
  public enum RelativeType
  {
    None,
    Base,
    Tool,
    Unselected = None,
    Trans = 3,
    Rot = 4
  }
}
