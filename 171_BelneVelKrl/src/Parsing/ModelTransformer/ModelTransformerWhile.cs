/*
 * Creates a While with an empty statement list and adds it to a parent implementing
 * IStatementContainer. It returns the While so nested statements are added to it; any other parent
 * goes to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;
using System.Collections.Generic;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerWhile : BaseModelTransformer
    {
        public override object Transform( CommonTree tree, object parent )
        {
            if( parent is IStatementContainer )
            {
                While newWhile = new While();

                IStatementContainer parentWhile = parent as IStatementContainer;

                newWhile.Statements = new List<Statement>();

                parentWhile.AddStatement( newWhile );

                return newWhile;
            }

            return base.Transform( tree, parent );
        }
    }
}
