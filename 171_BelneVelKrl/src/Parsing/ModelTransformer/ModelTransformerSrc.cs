/*
 * For a Module parent, returns its Src part so that child nodes are placed there; any other parent
 * goes to the base transformer.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerSrc : BaseModelTransformer
    {
        public override object Transform( CommonTree tree, object parent )
        {
            Module module = parent as Module;

            if( module != null )
            {
                return module.Src;
            }

            return base.Transform( tree, parent );
        }
    }
}
