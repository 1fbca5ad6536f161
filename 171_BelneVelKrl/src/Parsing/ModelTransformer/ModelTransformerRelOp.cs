/*
 * Maps a relational operator node onto the Operator of the enclosing Expression and creates no new
 * model node. The six spellings ==, <>, <, >, >= and <= are translated, and any other text throws
 * InvalidOperationException. A parent that is not an Expression is passed on to the base
 * transformer.
 */
using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl.Messenger;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerRelOp : BaseModelTransformer
    {
        public override object Transform( CommonTree tree, object parent )
        {
            if( parent is Expression )
            {
                Expression exParent = parent as Expression;

                switch( tree.Text )
                {
                    case "==":
                        exParent.Operator = OperatorsEqual.Equal;
                        break;

                    case "<>":
                        exParent.Operator = OperatorsEqual.NotEqual;
                        break;

                    case "<":
                        exParent.Operator = OperatorsEqual.Less;
                        break;

                    case ">":
                        exParent.Operator = OperatorsEqual.Greater;
                        break;

                    case ">=":
                        exParent.Operator = OperatorsEqual.GreaterEqual;
                        break;

                    case "<=":
                        exParent.Operator = OperatorsEqual.LessEqual;
                        break;

                    default:
                        throw new InvalidOperationException( "Logical operator was not known: " + tree.Text );
                }

                // Returns null because no new model object is created for the operator node.
                return null;
            }

            return base.Transform( tree, parent );
        }
    }
}
