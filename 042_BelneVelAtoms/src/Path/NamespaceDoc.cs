/*
 * Empty internal class for the BelneVel.Atoms.Path namespace; its private constructor prevents
 * instances.
 */
namespace BelneVel.Atoms.Path
{
    internal class NamespaceDoc
    {
        private NamespaceDoc() {}
    }
}
