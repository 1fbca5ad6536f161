/*
 * Node that a file enumerates as one of its parts, accepting a file-part visitor.
 */
namespace BelneVel.Krl2.Contracts
{
    public interface IKrlFilePart : IKrlNode
    {
        void AcceptVisitor(IFilePartVisitor visitor);
    }
}
