/*
 * Unary operator kinds. Negation equals Not, 1, so the two names compare equal.
 */
namespace BelneVel.Krl2.Contracts
{
  public enum UnaryOperatorType
  {
    None,
    Not,
    BinaryNot,
    Negation = Not
  }
}
