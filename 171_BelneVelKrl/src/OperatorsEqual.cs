/*
 * Comparison operators, with None meaning no comparison.
 */
namespace BelneVel.Krl
{
    public enum OperatorsEqual
    {
        None = 0,
        Equal = 1,
        NotEqual = 2,
        Less = 3,
        LessEqual = 4,
        Greater = 5,
        GreaterEqual = 6,
    }
}
