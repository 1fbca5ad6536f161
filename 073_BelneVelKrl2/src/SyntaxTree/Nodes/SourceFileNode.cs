/*
 * File root that inherits FileNode's change event and file-name display unchanged.
 */
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class SourceFileNode : FileNode, ISourceFileNode
    {
    }
}
