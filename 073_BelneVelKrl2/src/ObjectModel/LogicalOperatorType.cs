/*
 * Logical operators, each plain form paired with its binary variant.
 */
namespace BelneVel.Krl2.ObjectModel
{
    public enum LogicalOperatorType
    {
        None = 0,
        Or = 1,
        BinaryOr = 2,
        Exor = 3,
        BinaryExor = 4,
        And = 5,
        BinaryAnd = 6
    }
}
