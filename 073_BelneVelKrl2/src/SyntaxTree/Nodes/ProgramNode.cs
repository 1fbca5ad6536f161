/*
 * Takes a program's name from the callable name of its first ProgramSignatureNode child, giving
 * null when there is none, and shows its first child's display name.
 */
using System.Linq;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class ProgramNode : VirtualSyntaxNode, IProgramNode
    {
        public override string DisplayName
        {
            get { return FirstChild?.DisplayName; }
        }

        public string Name
        {
            get
            {
                var signatureNode = Children.OfType<ProgramSignatureNode>().FirstOrDefault();
                return signatureNode?.CallableName;
            }
        }
    }
}
