/*
 * Node contract exposing an aggregate and an expression, the only two members it declares.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlExec : IKrlNode
    {
        IKrlAggregate Aggregate { get; }

        IKrlExpression Expression { get; }
    }
}
