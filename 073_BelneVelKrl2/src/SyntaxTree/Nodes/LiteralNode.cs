/*
 * Value node for literal text, with a ValueType that only code in the same assembly can set.
 */
using System;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class LiteralNode : CustomValueSyntaxNode
    {
        public LiteralNode(string text) : base(text)
        {
        }

        public Type ValueType { get; internal set; }
    }
}
