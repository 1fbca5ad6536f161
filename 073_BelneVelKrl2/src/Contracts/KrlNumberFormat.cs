/*
 * The base used to write integers: Decimal 0, Hex 1 or Binary 2.
 */
namespace BelneVel.Krl2.Contracts
{
  public enum KrlNumberFormat
  {
    Decimal,
    Hex,
    Binary
  }
}
