/*
 * Attaches a new Trigger to the parent node and returns that Trigger as the parent for its child
 * nodes. In a statement container it is added directly. In a Spline or SplinePtp it is wrapped in
 * a SplTrigger entry, but the inner Trigger is returned, so child nodes such as the distance flag
 * fill the Trigger and not the wrapper. Any other parent goes to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerTrigger : BaseModelTransformer
    {
        public override object Transform( CommonTree tree, object parent )
        {
            IStatementContainer parentStatementContainer = parent as IStatementContainer;

            if( parentStatementContainer != null )
            {
                Trigger newTrigger = new Trigger();

                parentStatementContainer.AddStatement( newTrigger );

                return newTrigger;
            }

            Spline spline = parent as Spline;

            if( spline != null )
            {
                SplTrigger newSplTrigger = new SplTrigger();

                newSplTrigger.Trigger = new Trigger();

                spline.Entries.Add( newSplTrigger );

                return newSplTrigger.Trigger;
            }

            SplinePtp splinePtp = parent as SplinePtp;

            if( splinePtp != null )
            {
                SplTrigger newSplTrigger = new SplTrigger();

                newSplTrigger.Trigger = new Trigger();

                splinePtp.Entries.Add( newSplTrigger );

                return newSplTrigger.Trigger;
            }

            return base.Transform( tree, parent );
        }
    }
}
