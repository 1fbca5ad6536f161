/*
 * Creates a statement of type T and adds it to a parent implementing IStatementContainer through
 * AddStatement. It returns the statement as the parent for child nodes; any other parent goes to
 * the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerStatement<T> : BaseModelTransformer
        where T : Statement, new()
    {
        public override object Transform( CommonTree tree, object parent )
        {
            if( parent is IStatementContainer )
            {
                T newStatement = new T();

                ( parent as IStatementContainer ).AddStatement( newStatement );

                return newStatement;
            }

            return base.Transform( tree, parent );
        }
    }
}
