/*
 * Empty abstract base that lets different constraint kinds share one type; it holds no data of its
 * own.
 */
namespace BelneVel.RuntimeTools.FdtDomGenerator.Constraints
{
    public abstract class Constraint
    {
    }
}
