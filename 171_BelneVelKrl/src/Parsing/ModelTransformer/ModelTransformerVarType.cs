/*
 * Passes a Function or DeclarationWithPreset parent on unchanged, so child nodes of the type are
 * applied to that parent; any other parent goes to the base transformer.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerVarType : BaseModelTransformer
    {
        public override object Transform( CommonTree tree, object parent )
        {
            if( parent is Function )
            {
                return parent;
            }

            if( parent is DeclarationWithPreset )
            {
                return parent as DeclarationWithPreset;
            }

            return base.Transform( tree, parent );
        }
    }
}
