/*
 * Uses bracket tokens to record source extents on the node they close, and to add bracket objects
 * to parenthesised expressions. A Call takes its argument start and end columns from round
 * brackets. An Aggregate takes its end from a closing brace, and an IdReference or path part takes
 * its end from a closing square bracket. An EmbracedExpression gets Bracket objects, which are
 * returned as the new parent. Any other case returns null.
 */
using System;
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(30823)]
    internal class ModelTransformerBracket : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Call callParent = parent as Call;

            if (callParent != null)
            {
                if (tree.Text.Equals("("))
                {
                    // Columns are 1-based. A '(' at CharPositionInLine 7 is column 8, so the
                    // arguments start one after it, at column 9.
                    callParent.Arguments.StartColumn = tree.CharPositionInLine + 1 + 1;
                    return null;
                }
                else if (tree.Text.Equals(")"))
                {
                    // For a ')' at position 20, the arguments end at column 21, the bracket
                    // itself, and the call ends at column 22, one past it.
                    var end = tree.CharPositionInLine + 1;
                    callParent.Arguments.As<CallArguments>().EndColumn = end;
                    callParent.EndColumn = end + 1;
                    return null;
                }
            }

            Aggregate aggregateParent = parent as Aggregate;

            if (aggregateParent != null)
            {
                // Only a closing brace is used here; any other bracket text under an Aggregate
                // falls through to the later checks.
                if (tree.Text.Equals("}"))
                {
                    aggregateParent.EndColumn = tree.CharPositionInLine + 1 + 1;
                    return null;
                }
            }

            IdReference idReferenceParent = parent as IdReference;

            if (idReferenceParent != null)
            {
                if (tree.Text.Equals("]"))
                {
                    idReferenceParent.EndColumn = tree.CharPositionInLine + 1 + 1;
                    return null;
                }
            }

            IdReferencePathPart idReferencePathPartParent = parent as IdReferencePathPart;

            if (idReferencePathPartParent != null)
            {
                if (tree.Text.Equals("]"))
                {
                    idReferencePathPartParent.EndColumn = tree.CharPositionInLine + 1 + 1;
                    return null;
                }
            }

            EmbracedExpression embracedExpressionParent = parent as EmbracedExpression;

            if (embracedExpressionParent != null)
            {
                // The bracket object is returned so that it becomes the parent for any child nodes
                // of the bracket token.
                if (tree.Text.Equals("("))
                {
                    embracedExpressionParent.LeftBracket = new Bracket { BracketType = BracketType.RoundLeft };
                    return embracedExpressionParent.LeftBracket;
                }

                if (tree.Text.Equals(")"))
                {
                    embracedExpressionParent.RightBracket = new Bracket { BracketType = BracketType.RoundRight };
                    return embracedExpressionParent.RightBracket;
                }
            }

            Function functionParent = parent as Function;

            if (functionParent != null)
            {
                // This branch is reached only when no earlier branch returned. Whatever the
                // bracket text, the function's end column is set one past the bracket.
                functionParent.EndColumn = tree.CharPositionInLine + 1 + 1;
            }

            return null;
        }
    }
}
