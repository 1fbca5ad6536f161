/*
 * A code generation behaviour tied to a provider and a movement name.
 */
namespace BelneVel.Common.Technology.Commands
{
    public interface IMovementBehaviour : ICodeGenerationBehaviour
    {
        string Provider { get; }

        string Movement { get; }
    }
}
