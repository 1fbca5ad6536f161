/*
 * Empty internal class for the PhysicalObject namespace; its private constructor prevents
 * instances.
 */
using BelneVel.Atoms.PhysicalObject;


namespace BelneVel.Atoms.PhysicalObject
{
    internal class NamespaceDoc
    {
        private NamespaceDoc() {}
    }
}
