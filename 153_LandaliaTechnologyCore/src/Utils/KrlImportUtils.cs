/*
 * Reads inline-form parameters out of fold statements and splits spline blocks into one group per
 * inline form. A fold counts as an inline form when the parameters fold after it carries an
 * empty-line comment starting with Params, with key=value pairs that include IlfProvider. The
 * parameters fold may come after a hidden fold and after empty lines. GetElementInfo drives the
 * scan: it queues the block's entries, measures the leading fold through its EndFold with
 * GetTechnologyInfo, and then dequeues either that whole span or a single element that doesn't
 * match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.ObjectModel;

namespace Landalia.TechnologyCore.Utils
{
    public static class KrlImportUtils
    {
        /// <summary>
        /// Matches a fold value holding "parameters", whitespace and then the hidden marker ;%{h},
        /// in any letter case and anywhere in the value.
        /// </summary>
        private static readonly Regex ParametersFold = new Regex("parameters(\\s+)(;\\%\\{h\\})", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Null parameter text gives false; otherwise IlfProvider may appear anywhere in the text.
        /// </summary>
        public static bool ContainsInlineFormParameters(this IKrlFold fold)
        {
            var parametersString = GetParamsString(fold);
            return parametersString?.Contains("IlfProvider") == true;
        }

        public static IEnumerable<SplineElementInfo> GetElementInfo(this IKrlSplineBlock splineBlock)
        {
            // Each pass removes at least one element, so the loop ends once the queue is empty.
            var splineElements = new Queue<IKrlSplineElement>(RemoveBlockElements(splineBlock));
            while (splineElements.Count > 0)
            {
                var subFoldLength = GetTechnologyInfo(splineElements, out var provider, out var command, out var variant);
                if (subFoldLength == 0)
                {
                    // no inline form found; remove first element and continue
                    splineElements.Dequeue();
                    continue;
                }

                // ToArray makes the lazy TakeAndRemove dequeue right now. Without it the queue
                // would stay full and the same fold would be found again on every pass.
                var statements = TakeAndRemove(splineElements, subFoldLength).ToArray();
                yield return new SplineElementInfo(statements)
                             {
                                 Provider = provider,
                                 Command = command,
                                 Variant = variant
                             };
            }
        }

        /// <summary>
        /// Walks the Next links from the statement after the fold up to its EndFold, leaving out
        /// the EndFold itself. A null link ends the walk early.
        /// </summary>
        public static IEnumerable<IKrlStatement> GetInnerStatements(this IKrlFold fold)
        {
            var current = fold.Next;
            while (!(current is null) && !Equals(current, fold.EndFold))
            {
                yield return current;
                current = current.Next;
            }
        }

        public static string GetKrl(this IEnumerable<IKrlStatement> statements)
        {
            var sb = new StringBuilder();
            foreach (var statement in statements)
            {
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                }

                sb.Append(statement.ToKrl());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns 0 unless the first statement is a fold. The count covers the fold through its
        /// EndFold, so a fold, two statements and an EndFold with IlfProvider give 4. If the
        /// EndFold is reached with no provider, counting goes on to the end and returns 0. In that
        /// case all out values are null.
        /// </summary>
        public static int GetTechnologyInfo(this IEnumerable<IKrlStatement> statements, out string provider, out string command, out string variant)
        {
            var countToRemove = 0;
            provider = null;
            command = null;
            variant = null;
            IKrlFold fold = null;
            foreach (var statement in statements)
            {
                if (fold == null && !TryGetFold(statement, out fold))
                {
                    return 0;
                }

                countToRemove++;
                if (Equals(statement, fold.EndFold) && TryFindInlineFormProvider(fold, out provider, out command, out variant))
                {
                    return countToRemove;
                }
            }

            return 0;
        }

        public static bool IsHiddenFold(this IKrlFold paramsCandidate)
        {
            return string.Equals(paramsCandidate.Value, ";%{h}", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Yields nothing unless the first statement is a fold that selector accepts. It then
        /// yields that fold and every statement up to and including its EndFold, or to the end of
        /// the sequence if the EndFold never appears.
        /// </summary>
        public static IEnumerable<IKrlStatement> SelectFoldStatements(this IEnumerable<IKrlStatement> statements, Predicate<IKrlFold> selector)
        {
            IKrlFold fold = null;
            foreach (var statement in statements)
            {
                if (fold == null)
                {
                    if (!TryGetFold(statement, out fold))
                    {
                        break;
                    }

                    if (!selector(fold))
                    {
                        break;
                    }
                }

                yield return statement;
                if (Equals(statement, fold.EndFold))
                {
                    break;
                }
            }
        }

        public static IEnumerable<IKrlStatement> SelectInlineFormStatements(this IEnumerable<IKrlStatement> statements)
        {
            return statements.SelectFoldStatements(f => f.ContainsInlineFormParameters());
        }

        /// <summary>
        /// IlfProvider alone decides the result. IlfCommand and IlfVariant are optional and stay
        /// null when absent, and keys are matched case-sensitively.
        /// </summary>
        public static bool TryFindInlineFormProvider(this IKrlFold ilfCandidate, out string provider, out string command, out string variant)
        {
            provider = null;
            command = null;
            variant = null;
            var paramsString = GetParamsString(ilfCandidate);
            if (paramsString != null)
            {
                var parameters = GetParameters(paramsString);
                if (parameters.TryGetValue("IlfProvider", out provider))
                {
                    parameters.TryGetValue("IlfCommand", out command);
                    parameters.TryGetValue("IlfVariant", out variant);
                    return true;
                }
            }

            return false;
        }

        internal static string GetParamsString(IKrlFold fold)
        {
            // Looks first at the fold after the candidate, skipping empty lines, and falls back to
            // the candidate itself when no fold follows.
            var paramsCandidate = GetNextFold(fold) ?? fold;
            if (paramsCandidate == null)
            {
                return null;
            }

            // Steps over one hidden fold between the candidate and its parameters fold. Only a
            // fold matching ParametersFold then yields any text.
            if (paramsCandidate.IsHiddenFold())
            {
                paramsCandidate = GetNextFold(paramsCandidate);
            }

            if (paramsCandidate == null)
            {
                return null;
            }

            return ParametersFold.IsMatch(paramsCandidate.Value) ? GetParamsFromParametersFold(paramsCandidate) : null;
        }

        /// <summary>
        /// Returns the fold right after this one, or the first fold after a run of empty lines. Any
        /// other statement in between, or the end of the chain, gives null.
        /// </summary>
        private static IKrlFold GetNextFold(IKrlFold fold)
        {
            if (fold.Next is IKrlFold thisFold)
            {
                return thisFold;
            }

            for (var empty = fold.Next as IKrlEmptyLine; empty != null; empty = empty.Next as IKrlEmptyLine)
            {
                if (empty.Next is IKrlFold thatFold)
                {
                    return thatFold;
                }
            }

            return null;
        }

        /// <summary>
        /// Splits on ';', dropping empty entries, then splits each entry on '=' and trims both
        /// sides, so " IlfProvider = P1;IlfCommand=C1;" gives two pairs. An entry without '=' makes
        /// pair[1] throw, and a repeated key makes Add throw.
        /// </summary>
        private static IDictionary<string, string> GetParameters(string parametersOnly)
        {
            var parameters = new Dictionary<string, string>();
            var entries = parametersOnly.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var entry in entries)
            {
                var pair = entry.Split('=');
                parameters.Add(pair[0].Trim(), pair[1].Trim());
            }

            return parameters;
        }

        /// <summary>
        /// Checks only the empty lines directly after the fold. It returns the first comment
        /// starting with Params, in any case, minus its first seven characters: "Params
        /// IlfProvider=P1" gives "IlfProvider=P1".
        /// </summary>
        private static string GetParamsFromParametersFold(IKrlFold fold)
        {
            for (var comment = fold.Next as IKrlEmptyLine; comment != null; comment = comment.Next as IKrlEmptyLine)
            {
                if (!string.IsNullOrEmpty(comment.Comment) && comment.Comment.StartsWith("Params", StringComparison.OrdinalIgnoreCase))
                {
                    return comment.Comment.Remove(0, "Params ".Length);
                }
            }

            return null;
        }

        /// <summary>
        /// An EndFold as the first entry cannot close a fold inside the block, and a fold as the
        /// last entry has no EndFold inside it, so both are cut. Six entries with both give skip 1,
        /// take 4.
        /// </summary>
        private static IEnumerable<IKrlSplineElement> RemoveBlockElements(IKrlSplineBlock splineBlock)
        {
            var count = splineBlock.Entries.Count;
            var skip = 0;
            if (splineBlock.Entries.FirstOrDefault() is IKrlEndFold)
            {
                skip = 1;
            }

            if (splineBlock.Entries.LastOrDefault() is IKrlFold)
            {
                count -= 1;
            }

            return splineBlock.Entries.Skip(skip).Take(count - skip);
        }

        /// <summary>
        /// Lazy: elements leave the queue only as the result is enumerated.
        /// </summary>
        private static IEnumerable<IKrlStatement> TakeAndRemove(Queue<IKrlSplineElement> splineElements, int countToRemove)
        {
            for (var i = 0; i < countToRemove; i++)
            {
                yield return splineElements.Dequeue();
            }
        }

        private static bool TryGetFold(IKrlStatement statement, out IKrlFold fold)
        {
            fold = statement as IKrlFold;
            return fold != null;
        }
    }
}
