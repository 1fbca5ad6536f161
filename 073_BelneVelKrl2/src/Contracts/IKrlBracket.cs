/*
 * Node contract for a bracket, classified by its BracketType value.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlBracket : IKrlNode
    {
        BracketType BracketType { get; }
    }
}
