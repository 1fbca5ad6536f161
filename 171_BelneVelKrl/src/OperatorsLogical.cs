/*
 * Logical operators, each paired with a binary variant; None means none.
 */
namespace BelneVel.Krl
{
    public enum OperatorsLogical
    {
        None = 0,
        Or = 1,
        BinaryOr = 2,
        Exor = 3,
        BinaryExor = 4,
        And = 5,
        BinaryAnd = 6,
    }
}
