/*
 * Velocity kinds numbered 0 to 3, with Cv set to 5, so no member has the value 4.
 */
namespace BelneVel.Krl2.Contracts
{
  public enum VelocityType
  {
    Invalid,
    Start,
    End,
    Percentage,
    Cv = 5
  }
}
