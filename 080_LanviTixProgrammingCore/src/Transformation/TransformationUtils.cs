/*
 * Reads statement sequences that start with a KRL fold. One helper counts the statements of a fold
 * up to its ENDFOLD when an inline-form provider is found. The other yields a fold's statements
 * when a selector accepts it.
 */
namespace LanviTix.ProgrammingCore.Transformation
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
    using BelneVel.Krl2.Contracts;

    [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
    public static class TransformationUtils
    {
        /// <summary>
        /// Example: a fold, three lines and its ENDFOLD give 5 when a provider is found; a sequence
        /// not starting with a fold gives 0.
        /// </summary>
        public static int GetTechnologyInfo(this IEnumerable<IKrlStatement> statements, out string provider,
            out string command, out string variant)
        {
            int statementCount = 0;
            provider = null;
            command = null;
            variant = null;

            IKrlFold foundFold = null;
            foreach (IKrlStatement statement in statements)
            {
                if (foundFold == null)
                {
                    if (!TryGetFold(statement, out foundFold))
                    {
                        return 0;
                    }
                }

                statementCount++;

                // Only the ENDFOLD triggers the provider lookup; if that fails the loop goes on
                // and the method ends with 0.
                if (Equals(statement, foundFold.EndFold))
                {
                    if (foundFold.TryFindInlineFormProvider(out provider, out command, out variant))
                    {
                        return statementCount;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Yields from the first statement through the fold's EndFold; if EndFold never appears,
        /// all remaining statements are yielded.
        /// </summary>
        public static IEnumerable<IKrlStatement> SelectFoldStatements(this IEnumerable<IKrlStatement> statements,
            Predicate<IKrlFold> selector)
        {
            IKrlFold foundFold = null;
            foreach (IKrlStatement statement in statements)
            {
                if (foundFold == null)
                {
                    if (!TryGetFold(statement, out foundFold))
                    {
                        yield break;
                    }

                    // Nothing is yielded when the first statement is not a fold, the selector
                    // rejects it, or the fold and its end differ in parent.
                    if (!selector(foundFold))
                    {
                        yield break;
                    }

                    if (foundFold.FoldAndEndFoldHaveDifferentParents())
                    {
                        yield break;
                    }
                }

                yield return statement;
                if (Equals(statement, foundFold.EndFold))
                {
                    yield break;
                }
            }
        }

        public static IEnumerable<IKrlStatement> SelectInlineFormStatements(this IEnumerable<IKrlStatement> statements)
        {
            return statements.SelectFoldStatements(f => f.ContainsInlineFormParameters());
        }

        private static bool TryGetFold(IKrlStatement statement, out IKrlFold fold)
        {
            fold = statement as IKrlFold;
            return fold != null;
        }

        /// <summary>
        /// With no EndFold the parent is compared with null, which counts as different unless the
        /// fold has no parent either.
        /// </summary>
        private static bool FoldAndEndFoldHaveDifferentParents(this IKrlFold fold)
        {
            return !Equals(fold.Parent, fold.EndFold?.Parent);
        }
    }
}
