/*
 * Creates a segment of type T, attaches it to the entries of a Spline or SplinePtp parent or to
 * the Statements of any other IStatementContainer, and returns it for child nodes.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerSplineSegment<T> : BaseModelTransformer
        where T : SplineSegment, new()
    {
        public override object Transform( CommonTree tree, object parent )
        {
            // The segment is created before the parent is checked, so for an unsupported parent it
            // is built and then dropped.
            SplineSegment newEntry = new T();

            if( parent is Spline )
            {
                ( parent as Spline ).Entries.Add( newEntry );
            }
            else if( parent is SplinePtp )
            {
                ( parent as SplinePtp ).Entries.Add( newEntry );
            }
            else if( parent is IStatementContainer )
            {
                ( parent as IStatementContainer ).Statements.Add( newEntry );
            }
            else
            {
                return base.Transform( tree, parent );
            }

            return newEntry;
        }
    }
}
