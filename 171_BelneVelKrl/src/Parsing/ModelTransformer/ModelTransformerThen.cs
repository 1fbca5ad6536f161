/*
 * Creates an IfThen block for an If parent and stores it as the If's StatementsThen, replacing any
 * earlier value. It is returned so that following child nodes go into it.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerThen : BaseModelTransformer
    {
        public override object Transform( CommonTree tree, object parent )
        {
            if( parent is If )
            {
                If parentIf = parent as If;

                IfThen newIfThen = new IfThen();

                parentIf.StatementsThen = newIfThen;

                return newIfThen;
            }

            return base.Transform( tree, parent );
        }
    }
}
