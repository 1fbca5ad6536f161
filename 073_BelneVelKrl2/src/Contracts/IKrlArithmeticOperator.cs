/*
 * Operator node contract that exposes which arithmetic operator it holds as an ArithmeticOperators
 * value.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlArithmeticOperator : IKrlOperator
    {
        ArithmeticOperators OperatorType { get; }
    }
}
