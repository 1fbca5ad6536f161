/*
 * Value node that keeps the operator text given at construction, interned and never null there.
 */
using System;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class NegationOperator : CustomValueSyntaxNode
    {
        public NegationOperator(String text) : base(text)
        {

        }
    }
}
