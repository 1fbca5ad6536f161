/*
 * Constant that is also an expression term and whose value is an aggregate node.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlConstantAggregate : IKrlConstant, IKrlTerm
    {
        IKrlAggregate Value { get; }
    }
}
