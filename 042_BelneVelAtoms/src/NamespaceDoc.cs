/*
 * Empty internal class for the BelneVel.Atoms namespace; its private constructor prevents
 * instances.
 */
namespace BelneVel.Atoms
{
    internal class NamespaceDoc
    {
        private NamespaceDoc() {}
    }
}
