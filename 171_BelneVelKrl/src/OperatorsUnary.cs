/*
 * Unary operators: Not, its binary variant, or None.
 */
namespace BelneVel.Krl
{
    public enum OperatorsUnary
    {
        None = 0,
        Not = 1,
        BinaryNot = 2,
    }
}
