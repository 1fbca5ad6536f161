/*
 * Equality operator node with its operator type and an Invert method that returns another equality
 * operator.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlEqualityOperator : IKrlOperator
    {
        EqualityOperatorType OperatorType { get; }

        IKrlEqualityOperator Invert();
    }
}
