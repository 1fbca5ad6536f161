/*
 * Builds KRL assignment objects for spline synchronization: the bitmask goes to $Sync_List as a
 * hex-styled integer constant, and the sync mark goes to $Sync_Id with index 0.
 */
using BelneVel.Krl;

namespace BelneVel.Common.Technology.RoboTeam
{
    public static class KrlHelper
    {
        public static Assignment GetSplineSyncListAssignment(int bitmask)
        {
            // The constant is wrapped as an arithmetic expression, then a comparable entity, then
            // a comparable expression, which becomes the left side of the assigned Expression.
            var exp = new ExpressionArithmetic();
            exp.SetConstant(new ConstantInteger(bitmask) { Style = OutputStyle.Hex });

            var entity = new ExpressionComparableEntity();
            entity.ArithmeticExpression = exp;
            var comparableExp = new ExpressionComparable();
            comparableExp.Entities.Add(entity);

            var assignment = new Assignment("$Sync_List");
            assignment.Expression = new Expression { ComparableLeft = comparableExp };
            return assignment;
        }

        public static Assignment GetSplineSyncMarkAssignment(string syncMark)
        {
            var idReference = new IdReference("$Sync_Id");
            idReference.AddIndex(0);

            var assignment = new Assignment(idReference);
            assignment.SetRight(syncMark);

            return assignment;
        }
    }
}
