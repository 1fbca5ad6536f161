using BelneVel.Krl2.SyntaxTree.Nodes;

namespace BelneVel.Krl2.SyntaxTree
{
    /// <summary>
    /// Interface for nodes that can simplify/compress their subtree.
    /// </summary>
    internal interface ICompressibleNode
    {
        /// <summary>
        /// Simplifies/compresses the current subtree as much as possible and returns the root of the modified subtree.
        /// </summary>
        /// <returns>The root.</returns>
        KrlSyntaxNode Compress();
    }
}
