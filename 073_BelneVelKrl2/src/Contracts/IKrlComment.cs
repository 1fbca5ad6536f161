/*
 * Node contract for a comment, exposing its text as a string.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlComment : IKrlNode
    {
        string Text { get; }
    }
}
