/*
 * Names the five arithmetic operators, matrix multiply among them.
 */
namespace BelneVel.Krl
{
    public enum OperatorsArithmetic
    {
        Plus = 0,
        Minus = 1,
        Multiply = 2,
        Division = 3,
        MatrixMultiply = 4,
    }
}
