/*
 * Base for file-level parts, which take part in the file-part visitor dispatch.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using Contracts;

    internal abstract class FilePart : KrlElement, IKrlFilePart
    {
        public abstract void AcceptVisitor(IFilePartVisitor visitor);
    }
}
