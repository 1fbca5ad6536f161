/*
 * Abstract base for the simple operands of a geometric expression.
 */
namespace BelneVel.Krl
{
    public abstract class ExpressionGeometricSimple : KrlElement
    {
    }
}
