/*
 * Under a Signal parent, passes the Signal itself on as the parent for child nodes; any other
 * parent goes to the base transformer.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerSignalTo : BaseModelTransformer
    {
        public override object Transform( CommonTree tree, object parent )
        {
            if( parent is Signal )
            {
                return parent;
            }

            return base.Transform( tree, parent );
        }
    }
}
