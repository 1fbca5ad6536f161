/*
 * Reads and writes a declaration's literal value by walking leftwards from LastValueNode. The walk
 * stops at an identifier, giving no value; for "x = 5" it reaches literal 5 first.
 */
using BelneVel.Krl2.Antlr;
using BelneVel.Krl2.Antlr.Lexer;
using BelneVel.Krl2.SyntaxTree.Nodes.Expressions;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// Defines a variable declaration.
    /// </summary>
    [ParserRule("variableDeclaration", Token = 293)]
    internal class VariableDeclarationNode : DeclarationElementNode, IVariableDeclarationNode
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Getter path; it returns null when no literal precedes an identifier.
        /// </summary>
        private string GetValue()
        {
            var node = this.LastValueNode;

            while (true)
            {
                // Stopping at a newline keeps the search within the declaration's own line.
                if (node is IIdentifierNode || node is INewlineSyntaxNode)
                {
                    return null;
                }

                if (node is LiteralNode literalNode)
                {
                    return literalNode.Text;
                }

                node = node.PreviousNode;
            }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">Value.</param>
        public void SetValue(string value)
        {
            // Unlike GetValue, this walk has no newline stop, so it continues past line breaks
            // until an identifier or a literal.
            var node = this.LastValueNode;

            while (true)
            {
                if (node is IIdentifierNode)
                {
                    return;
                }

                if (node is LiteralNode literalNode)
                {
                    // Only the literal's text is replaced; the surrounding nodes and links stay
                    // unchanged.
                    literalNode.Text = value;
                    return;
                }

                node = node.PreviousNode;
            }
        }
    }
}
