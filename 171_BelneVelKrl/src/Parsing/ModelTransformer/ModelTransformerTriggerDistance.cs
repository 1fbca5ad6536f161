/*
 * Sets a Trigger parent to distance mode. Its Distance flag becomes true when the node text ends
 * in "1" and false for any other text. Returns null; any other parent goes to the base
 * transformer.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerTriggerDistance : BaseModelTransformer
    {
        public override object Transform( CommonTree tree, object parent )
        {
            if( parent is Trigger )
            {
                ( parent as Trigger ).TriggerType = TriggerTypeEnum.Distance;
                ( parent as Trigger ).Distance = tree.Text.EndsWith( "1" );

                return null;
            }

            return base.Transform( tree, parent );
        }
    }
}
