/*
 * Single-method contract yielding the geometric expressions that an item uses as points.
 */
using System.Collections.Generic;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlPointResolver
    {
        IEnumerable<IKrlGeometricExpression> GetPoints();
    }
}
