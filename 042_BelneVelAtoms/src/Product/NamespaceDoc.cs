/*
 * Empty internal class for the Product namespace; its private constructor prevents instances.
 */
using BelneVel.Atoms.Product;

namespace BelneVel.Atoms.Product {
    internal class NamespaceDoc
    {
        private NamespaceDoc() {}
    }
}
