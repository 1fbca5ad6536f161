/*
 * Finds one movement fold in a flat list of KRL statements, starting at a given index, and wraps
 * it in a MovementBlob. GetBlob walks forward with a stack of open folds, collects every statement
 * while at least one fold is open, and notes whether a movement statement was seen. When the
 * outermost fold closes after a movement, CreateMovementBlob records the fold's first and last
 * statements, its first movement and, if ParametersFoldParser finds one, the bounds of the
 * parameters fold. Fold starts and ends are recognised either by statement type or by KRL text
 * beginning with ;FOLD or ;ENDFOLD.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation
{
    public class MovementBlobFactory : IBlobFactory
    {
        public BlobBase GetBlob(List<Statement> statements, int startIndex = 0)
        {
            // Only a fold start can begin a movement blob; any other statement at startIndex gives
            // null.
            if (!IsFold(statements[startIndex]))
            {
                return null;
            }
            var movementFold = new List<Statement>();
            var foldStack = new Stack<Statement>();
            bool foundMovement = false;

            for (int i = startIndex; i < statements.Count; i++)
            {
                var statement = statements[i];
                if (IsFold(statement))
                {
                    foldStack.Push(statement);
                }
                else if (IsFoldEnd(statement))
                {
                    // A fold end with no open fold is skipped, so an extra end after an outermost
                    // fold has closed does not drive the stack negative.
                    if (foldStack.Count <= 0)
                    {
                        //movement fold is missing
                        continue;
                    }
                    foldStack.Pop();
                    // Closing the outermost fold after a movement completes the blob; the end
                    // statement is added here because the add below only runs while a fold is
                    // still open.
                    if (foldStack.Count == 0 && foundMovement)
                    {
                        movementFold.Add(statement);
                        return CreateMovementBlob(movementFold, statements);
                    }
                    // An outermost fold without a movement is thrown away and scanning goes on;
                    // e.g. folds A (no movement) then B (containing LIN): A's statements are
                    // cleared and B becomes the blob.
                    if (foldStack.Count == 0)
                    {
                        movementFold.Clear();
                    }
                }
                // Fold starts are collected here after being pushed; statements outside every fold
                // are never collected.
                if (foldStack.Count >= 1)
                {
                    movementFold.Add(statement);
                    if (MovementInfoProvider.IsMovementStatement(statement))
                    {
                        foundMovement = true;
                    }
                }
            }
            // Reaching the end of the list without a closed fold holding a movement yields null.
            return null;
        }

        /// <summary>
        /// Statements is set to the whole input list, not only the fold, so the blob's bounds are
        /// positions within that shared list.
        /// </summary>
        private static BlobBase CreateMovementBlob(List<Statement> movementFold, List<Statement> statements)
        {
            List<Statement> parametersFold = ParametersFoldParser.GetParametersFold(movementFold);
            // The parameters fold bounds are set only when the movement fold contains one;
            // otherwise they stay null.
            if (parametersFold.Count > 0)
            {
                return new MovementBlob()
                {
                    BlobStartElement = movementFold[0],
                    ParametersFoldStart = parametersFold[0],
                    ParametersFoldEnd = parametersFold[parametersFold.Count - 1],
                    BlobEndElement = movementFold[movementFold.Count - 1],
                    DefiningStatement = movementFold.FirstOrDefault(MovementInfoProvider.IsMovementStatement),
                    Statements = statements
                };
            }
            else
            {
                return new MovementBlob()
                {
                    BlobStartElement = movementFold[0],
                    BlobEndElement = movementFold[movementFold.Count - 1],
                    DefiningStatement = movementFold.FirstOrDefault(MovementInfoProvider.IsMovementStatement),
                    Statements = statements
                };
            }
        }

        private static bool IsFold(Statement statement)
        {
            // The text fallback matches KRL that starts with ;FOLD after optional whitespace,
            // ignoring case.
            return statement is Fold || statement is SplEntryFold || Regex.IsMatch(statement.ToKrl(), @"^\s*;FOLD",
                       RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
        }

        private static bool IsFoldEnd(Statement statement)
        {
            return statement is FoldEnd || statement is SplEntryFoldEnd || Regex.IsMatch(statement.ToKrl(), @"^\s*;ENDFOLD",
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
        }
    }
}
