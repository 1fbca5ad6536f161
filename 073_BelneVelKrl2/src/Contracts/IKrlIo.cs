/*
 * IO node with input, output, analog and main-run flags, and its number both as an int and as an
 * integer constant node.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlIo : IKrlNode
    {
        bool IsAnalog { get; }

        bool IsInput { get; }

        bool IsMainRunRelated { get; }

        bool IsOutput { get; }

        int Number { get; }

        IKrlConstantInteger NumberElement { get; }
    }
}
