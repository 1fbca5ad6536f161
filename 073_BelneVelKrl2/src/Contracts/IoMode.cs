/*
 * I/O mode values. On and Off are 0 and 1, so Direct continues at 2.
 */
namespace BelneVel.Krl2.Contracts
{
  public enum IoMode
  {
    On,
    Off,
    Direct = 2,
    Signal = 3,
    Set = 4,
    Undo = 5
  }
}
