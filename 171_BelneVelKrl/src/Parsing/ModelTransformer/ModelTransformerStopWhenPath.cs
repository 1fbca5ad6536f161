/*
 * Creates a StopWhen and attaches it to the first parent kind that applies. It is added as a
 * statement to an IStatementContainer, or appended to the entries of a Spline or SplinePtp, and
 * then returned for child nodes. The container check runs first, so a parent matching more than
 * one kind is treated as a container. Any other parent goes to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerStopWhenPath : BaseModelTransformer
    {
        public override object Transform( CommonTree tree, object parent )
        {
            IStatementContainer parentStatementContainer = parent as IStatementContainer;

            if( parentStatementContainer != null )
            {
                StopWhen newStopWhen = new StopWhen();

                parentStatementContainer.AddStatement( newStopWhen );

                return newStopWhen;
            }

            Spline spline = parent as Spline;

            if( spline != null )
            {
                StopWhen newStopWhen = new StopWhen();

                spline.Entries.Add( newStopWhen );

                return newStopWhen;
            }

            SplinePtp splinePtp = parent as SplinePtp;

            if( splinePtp != null )
            {
                StopWhen newStopWhen = new StopWhen();

                splinePtp.Entries.Add( newStopWhen );

                return newStopWhen;
            }

            return base.Transform( tree, parent );
        }
    }
}
