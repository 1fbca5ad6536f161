/*
 * Under a Negation, a UnaryOperator of type BinaryNot is appended to the negation's Operators list
 * and returned as the new parent. Other parents go to the base Transform.
 */
using System;
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(30526)]
    internal class ModelTransformerBNot : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Negation negation = parent as Negation;

            if (negation != null)
            {
                UnaryOperator unaryOperator = new UnaryOperator { Type = UnaryOperatorType.BinaryNot };
                negation.Operators.Add(unaryOperator);
                return unaryOperator;
            }

            return base.Transform(tree, parent);
        }
    }
}
