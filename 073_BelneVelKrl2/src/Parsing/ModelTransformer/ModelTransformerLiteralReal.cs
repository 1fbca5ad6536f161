/*
 * Turns a real literal into a ConstantReal that keeps the literal text unparsed, attaching it to a
 * declaration, negation or constant holder depending on the parent. Declarations also get the
 * data-file check. Unlike integer literals, no range check is made and no EndColumn is set.
 */
namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;

    internal class ModelTransformerLiteralReal : ModelTransformerLiterals
    {
        public override object Transform(CommonTree tree, object parent)
        {
            switch (parent)
            {
                case VariableDeclaration variableDeclaration:
                    variableDeclaration.Constant = this.CreateConstantReal(tree);
                    this.EnsureIsInDatFile(variableDeclaration, tree);
                    return variableDeclaration.Constant;

                case Negation negation:
                    negation.Term = this.CreateConstantReal(tree);
                    return negation.Term;

                case IConstantHolding constantHolder:
                    constantHolder.Constant = this.CreateConstantReal(tree);
                    return constantHolder.Constant;

                default:
                    // Other parents go to TransformerFallback with a factory for the same
                    // ConstantReal.
                    return this.TransformerFallback(tree, parent, () => this.CreateConstantReal(tree));
            }
        }

        private ConstantReal CreateConstantReal(CommonTree tree)
        {
            return new ConstantReal(tree.Text);
        }
    }
}
