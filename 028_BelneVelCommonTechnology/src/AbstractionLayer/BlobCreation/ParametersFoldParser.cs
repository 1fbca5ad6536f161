/*
 * Extracts the fold whose header text contains "Parameters ;%{h}", together with everything nested
 * inside it, up to and including its matching fold end. A stack tracks fold depth; once that fold
 * opens, its depth is remembered and every later statement is collected until a fold end arrives
 * at the same depth. If no such fold exists the result is empty.
 */
using System.Collections.Generic;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation
{
    public static class ParametersFoldParser
    {
        /// <summary>
        /// Gets the parameters fold from a movement fold (inclusive)
        /// </summary>
        public static List<Statement> GetParametersFold(IEnumerable<Statement> statements)
        {
            var parametersFold = new List<Statement>();
            var foundParameters = false;
            var foldStack = new Stack<Statement>();           
            int parameterDepth = 0;

            foreach (var statement in statements)
            {
                // Only typed fold statements count here; the ;FOLD text fallback of
                // MovementBlobFactory is not applied.
                if (statement is FoldEnd || statement is SplEntryFoldEnd)
                {

                    if (foldStack.Count > 0)
                    {
                        // The matching end arrives while the stack sits at the recorded depth;
                        // e.g. a parameters fold opened at depth 2 ignores an inner end at depth
                        // 3, which is only popped.
                        if (foundParameters && (foldStack.Count == parameterDepth))
                        {
                            parametersFold.Add(statement);
                            break;
                        }
                        foldStack.Pop();
                    }
                }

                if (statement is Fold || statement is SplEntryFold)
                {
                    foldStack.Push(statement);
                    // Only the first matching fold counts, and parameterDepth includes the fold
                    // itself.
                    if (!foundParameters && statement.ToString().Contains("Parameters ;%{h}"))
                    {
                        foundParameters = true;
                        parameterDepth = foldStack.Count;
                    }
                }

                if (foundParameters)
                {
                    parametersFold.Add(statement);
                }
                
            }
            return parametersFold;
        }
    }
}
