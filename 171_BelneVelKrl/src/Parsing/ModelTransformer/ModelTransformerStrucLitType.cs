/*
 * Under an Aggregate parent, returns the Aggregate itself so the child nodes of the structure
 * literal type attach to it; any other parent goes to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerStrucLitType : BaseModelTransformer
    {
        public override object Transform( CommonTree tree, object parent )
        {
            if( parent is Aggregate )
            {
                return parent;
            }

            return base.Transform( tree, parent );
        }
    }
}
