/*
 * Creates a declaration of the generic type T, which must have a parameterless constructor. It
 * adds the declaration to a DeclarationList or, wrapped in a DeclarationStatement, to a Function.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerDeclaration<T> : BaseModelTransformer where T : Declaration, new()
    {
        public override object Transform(CommonTree tree, object parent)
        {
            // The declaration is built before the parent check and is thrown away on the error
            // path.
            var declaration = new T();
            if (parent is DeclarationList)
            {
                (parent as DeclarationList).Items.Add(declaration);
            }
            else if (parent is Function)
            {
                (parent as Function).Statements.Add(new DeclarationStatement(declaration));
            }
            else
            {
                return base.Transform(tree, parent);
            }
            // The raw declaration is returned even for a Function parent, so children fill the
            // declaration and not its wrapper statement.
            return declaration;
        }
    }
}
