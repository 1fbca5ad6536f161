/*
 * For a Repeat parent, creates an Until linked back to that Repeat, sets it as the Repeat's Until
 * and returns it for child nodes; any other parent goes to the base transformer.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerUntil : BaseModelTransformer
    {
        public override object Transform( CommonTree tree, object parent )
        {
            Repeat parentRepeat = parent as Repeat;

            if( parentRepeat != null )
            {
                Until newUntil = new Until() { Repeat = parentRepeat };

                parentRepeat.Until = newUntil;

                return newUntil;
            }

            return base.Transform( tree, parent );
        }
    }
}
