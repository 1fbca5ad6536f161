/*
 * Geometric expression with a geometric operand on the left and, recursively, another geometric
 * expression on the right, plus call and aggregate accessors.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlGeometricExpression :  IConstantValueNode
    {
        IKrlGeometricOperand LeftOperand { get; }

        IKrlGeometricExpression RightOperand { get; }

        IKrlCall GetCall();
        
        bool IsAggregate();
        
        IKrlAggregate GetAggregate();
    }
}
