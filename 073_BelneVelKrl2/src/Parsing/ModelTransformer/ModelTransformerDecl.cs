/*
 * Flags a variable declaration as explicitly declared, records a keyword built from the token's
 * own text and returns that keyword; other parents defer to the base transformer.
 */
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerDecl : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            VariableDeclaration variableDeclaration = parent as VariableDeclaration;
            if (variableDeclaration != null)
            {
                variableDeclaration.Decl = true;
                // Built from tree.Text, so the keyword keeps its spelling from the source.
                variableDeclaration.DeclarationKeyword = new Keyword(tree.Text);
                return variableDeclaration.DeclarationKeyword;
            }
            return base.Transform(tree, parent);
        }
    }
}
