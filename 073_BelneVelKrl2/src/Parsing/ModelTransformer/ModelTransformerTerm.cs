/*
 * Builds an empty term object for a Negation parent from the tree node's text, stores it as the
 * negation's term and returns it. Parents of any other type are handed to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using System;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    internal class ModelTransformerTerm : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var negation = parent as Negation;
            if (negation != null)
            {
                // Node text is matched exactly and case-sensitively, and any text not listed
                // throws NotImplementedException.
                switch (tree.Text)
                {
                    case "StringTerm":
                        negation.Term = new StringTerm();
                        break;
                    case "BooleanTerm":
                        negation.Term = new BooleanTerm();
                        break;
                    case "IntegerTerm":
                        negation.Term = new IntegerTerm();
                        break;
                    case "RealTerm":
                        negation.Term = new RealTerm();
                        break;
                    // Binary and hexadecimal literals are integers, so both become IntegerTerm,
                    // just like decimal integer literals.
                    case "BinaryTerm":
                    case "HexadecimalTerm":
                        negation.Term = new IntegerTerm();
                        break;
                    case "IdReferenceTerm":
                        negation.Term = new IdReferenceTerm();
                        break;
                    case "CallTerm":
                        negation.Term = new CallTerm();
                        break;
                    case "AggregateTerm":
                        negation.Term = new AggregateTerm();
                        break;
                    case "EnumerationTerm":
                        negation.Term = new EnumerationTerm();
                        break;
                    case "ExpressionTerm":
                        negation.Term = new ExpressionTerm();
                        break;
                    default:
                        throw new NotImplementedException();
                }

                // The returned object is the same instance that was just stored in negation.Term.
                return negation.Term;
            }

            return base.Transform(tree, parent);
        }
    }
}
