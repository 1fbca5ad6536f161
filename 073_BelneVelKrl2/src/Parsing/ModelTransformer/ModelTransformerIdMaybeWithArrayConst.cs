/*
 * Gives a VariableDeclaration a new unnamed Id, adds it and returns it so its contents can be
 * filled in; any other parent goes to TransformerFallback<Id>.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    internal class ModelTransformerIdMaybeWithArrayConst : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is VariableDeclaration)
            {
                var id = new Id();
                ((VariableDeclaration)parent).AddId(id);
                return id;
            }
            return TransformerFallback<Id>(tree, parent);
        }
    }
}
