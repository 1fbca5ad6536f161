/*
 * Operator terminal whose text is always "<"; assigning Text throws NotSupportedException, so the
 * operator cannot be edited in place.
 */
using System;
namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    internal class LessThanOperatorNode : OperatorNode
    {
        public override string Text
        {
            get
            {
                return "<";
            }
            set
            {
                throw new NotSupportedException();
            }
        }
    }
}
