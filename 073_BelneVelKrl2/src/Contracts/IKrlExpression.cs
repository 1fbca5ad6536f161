/*
 * Expression contract built from a left and a right logical operand joined by a settable equality
 * operator. It can report its resulting type, with or without an expected type, and test whether
 * it is empty.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlExpression : IConstantValueNode, IKrlTerm
    {
        IKrlLogicalExpression LeftOperand { get; }

        IKrlLogicalExpression RightOperand { get; }

        IKrlEqualityOperator Operator { get; set; }

        IKrlDataType GetResultingType();

        IKrlDataType GetResultingType(IKrlDataType expectedType);

        bool IsEmptyExpression();
    }
}
