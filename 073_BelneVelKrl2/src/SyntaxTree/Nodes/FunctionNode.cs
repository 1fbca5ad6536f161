/*
 * Reads and renames a function through the first IdentifierNode found among the children of its
 * first child.
 */
using System.Linq;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class FunctionNode : VirtualSyntaxNode, IFunctionNode
    {
        public override string DisplayName
        {
            get { return FirstChild?.DisplayName; }
        }

        public string FunctionName
        {
            // Empty string rather than null when there is no first child or no identifier.
            get { return FirstChild?.Children.OfType<IdentifierNode>().FirstOrDefault()?.Text ?? string.Empty; }
            set
            {
                // With no identifier to update, the new name is dropped silently.
                var id = FirstChild?.Children.OfType<IdentifierNode>().FirstOrDefault();
                if (id != null)
                {
                    id.Text = value;
                }
            }
        }
    }
}
