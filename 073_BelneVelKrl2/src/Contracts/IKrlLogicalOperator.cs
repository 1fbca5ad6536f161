/*
 * Node contract holding one logical operator type value.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlLogicalOperator : IKrlNode
    {
        LogicalOperatorType OperatorType { get; }
    }
}
