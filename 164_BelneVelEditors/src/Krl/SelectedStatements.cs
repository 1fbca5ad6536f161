/*
 * Finds the parsed statements of a requested type that lie inside the current editor selection.
 * Each query asks moduleSelector for the module and selectionSource for the start and end lines.
 * It then walks the module's functions that overlap those lines and, recursively, their
 * statements. Results are filtered by type with OfType and optionally by a predicate. TryGet and
 * GetAll collect every match, while GetFirst and Contains stop at the first one. No state is kept
 * between calls beyond the two injected sources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Editors.Krl
{
    public class SelectedStatements : ISelectedStatements
    {
        private readonly Func<IKrlModule> moduleSelector;
        private readonly ISelectionSource selectionSource;

        public SelectedStatements(
            [NotNull] ISelectionSource selectionSource,
            [NotNull] Func<IKrlModule> moduleSelector)
        {
            if (selectionSource == null) throw new ArgumentNullException(nameof(selectionSource));
            if (moduleSelector == null) throw new ArgumentNullException(nameof(moduleSelector));

            this.selectionSource = selectionSource;
            this.moduleSelector = moduleSelector;
        }

        #region ISelectedStatements
        public bool TryGet<T>(out IList<T> statements) where T : IKrlStatement
        {
            return TryGet<T>(null, out statements);
        }

        public bool TryGet<T>(Predicate<T> condition, out IList<T> statements) where T : IKrlStatement
        {
            // Assigned before any early return, so callers, GetAll included, always get a list,
            // empty when nothing matched.
            statements = new List<T>();

            var module = moduleSelector();
            if (module == null) return false;

            var selectionInfo = selectionSource.GetSelectionInfo();
            // The lazy walk is materialised into a list before the predicate runs over it.
            var selectedStatements = ToList(GetInvolvedStatements<T>(module.SourceFile, selectionInfo.StartLine, selectionInfo.EndLine));

            foreach (var statement in selectedStatements)
            {
                if (condition == null || condition(statement))
                {
                    statements.Add(statement);
                }
            }

            return statements.Count > 0;
        }

        public IList<T> GetAll<T>() where T : IKrlStatement
        {
            IList<T> statements;
            TryGet<T>(out statements);
            return statements;
        }

        public IList<T> GetAll<T>(Predicate<T> condition) where T : IKrlStatement
        {
            IList<T> statements;
            TryGet(condition, out statements);
            return statements;
        }

        public bool Contains<T>(Predicate<T> condition) where T : IKrlStatement
        {
            // Relies on GetFirst returning default(T) when there is no selected module or no
            // match.
            return GetFirst(condition) != null;
        }

        public bool Contains<T>() where T : IKrlStatement
        {
            return GetFirst<T>() != null;
        }

        public T GetFirst<T>() where T : IKrlStatement
        {
            return GetFirst<T>(null);
        }

        public T GetFirst<T>(Predicate<T> condition) where T : IKrlStatement
        {
            var module = moduleSelector();
            if (module == null) return default(T);

            var selection = selectionSource.GetSelectionInfo();
            // Enumerates lazily and returns on the first match, so the rest of the module is not
            // walked.
            foreach (var statement in GetInvolvedStatements<T>(module.SourceFile, selection.StartLine, selection.EndLine))
            {
                if (condition == null || condition(statement))
                {
                    return statement;
                }
            }

            return default(T);
        }
        #endregion

        internal static IEnumerable<IKrlFunction> GetInvolvedFunction(
            ISourceFile sourceFile, int startLine, int endLine)
        {
            var selection = new Range<int>(startLine, endLine);
            foreach (var function in sourceFile.GetFunctions())
            {
                var range = new Range<int>(function.Line, function.End.Line);
                if (range.Overlapps(selection))
                {
                    yield return function;
                }
            }
        }

        internal static IEnumerable<IKrlStatement> GetInvolvedStatements(
            ISourceFile sourceFile, int startLine, int endLine)
        {
            foreach (var function in GetInvolvedFunction(sourceFile, startLine, endLine))
            {
                foreach (var statement in GetInvolvedStatements(function.GetStatements(), startLine, endLine))
                {
                    yield return statement;
                }
            }
        }

        private static List<T> ToList<T>(IEnumerable<T> items)
        {
            return new List<T>(items);
        }

        /// <summary>
        /// Every involved statement is produced first and OfType&lt;T&gt; then keeps only those of
        /// the requested type.
        /// </summary>
        private static IEnumerable<T> GetInvolvedStatements<T>(ISourceFile sourceFile, int startLine, int endLine)
        {
            return GetInvolvedStatements(sourceFile, startLine, endLine).OfType<T>();
        }

        private static IEnumerable<IKrlStatement> GetInvolvedStatements(
            IEnumerable<IKrlStatement> statements, int startLine, int endLine)
        {
            foreach (var statement in statements)
            {
                // A statement counts when its first line, or for ISpanLines its last line, falls
                // inside the selection; one starting before and ending after the selection is not
                // returned itself.
                if (statement.Line >= startLine && statement.Line <= endLine)
                {
                    yield return statement;
                }
                else
                {
                    var line = statement as ISpanLines;
                    if (line != null && line.EndLine >= startLine && line.EndLine <= endLine)
                    {
                        yield return statement;
                    }
                }

                // Children of a holder are searched whether or not the holder itself matched, so
                // nested statements are found inside large blocks.
                var holder = statement as IStatementHolder;
                if (holder != null)
                {
                    foreach (var childStatement in GetInvolvedStatements(holder.GetStatements(), startLine, endLine))
                    {
                        yield return childStatement;
                    }
                }

                // After a statement starting beyond endLine, and its children, the remaining
                // siblings are skipped, which presumes siblings come in line order.
                if (statement.Line > endLine)
                {
                    break;
                }
            }
        }

        [DebuggerDisplay("[{Min} - {Max}]")]
        private class Range<T> where T : IComparable
        {
            private readonly T max;
            private readonly T min;

            public Range(T min, T max)
            {
                this.min = min;
                this.max = max;
            }

            private T Max
            {
                get { return max; }
            }

            private T Min
            {
                get { return min; }
            }

            public bool Overlapps(Range<T> other)
            {
                // Touching ranges do not overlap: [1–5] and [5–9] give 1<9 but 5<5 is false.
                return Min.CompareTo(other.Max) < 0 && other.Min.CompareTo(Max) < 0;
            }
        }
    }
}
