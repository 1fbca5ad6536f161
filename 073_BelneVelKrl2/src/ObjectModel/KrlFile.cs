/*
 * Base for parsed KRL source and data files: it binds a file to its Module, exposes its parts
 * through enumeration and visitors, and provides the static hit-testing helpers used to find the
 * node at a line and column. The statement-holder search descends through nested holders and
 * multi-line spans to reach a statement on the requested line. The multi-element-line search then
 * resolves a column to the innermost child whose inclusive column range contains it, and Empty
 * signals that nothing matched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// Represents a Krl .src or .dat file.
    /// </summary>
    internal abstract class KrlFile : KrlElement, IKrlFile
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="KrlFile" /> class.
        /// </summary>
        /// <param name="module">The module parsed from file.</param>
        protected KrlFile(Module module)
        {
            Module = module;
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        
        /// <inheritdoc />
        IKrlModule IKrlFile.Module => Module;

        /// <summary>
        /// Gets a value indicating whether this file exists.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the file exists; otherwise, <c>false</c>.
        /// </value>
        public bool Exists { get; internal set; }

        /// <inheritdoc />
        public abstract IEnumerator<IKrlFilePart> GetEnumerator();

        /// <inheritdoc />
        public abstract void AcceptVisitor(IFilePartVisitor visitor);

        /// <inheritdoc />
        public abstract IKrlNode GetElementAt(int line, int column);

        /// <summary>
        /// Converts the file to KRL code for the specified version.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>
        /// The file as KRL code.
        /// </returns>
        public string ToKrl(Version version)
        {
            // Serialising with a version-specific FormatterContext lets the derived
            // ToKrl(IFormatterContext) produce text for that version.
            var formatterContext = new FormatterContext(version);
            return ToKrl(formatterContext);
        }

        /// <summary>
        /// Gets the element at.
        /// </summary>
        /// <param name="rootElement">The root element.</param>
        /// <param name="column">The column.</param>
        /// <returns></returns>
        internal static IKrlNode GetElementAt(IMultiElementLine rootElement, int column)
        {
            var root = (KrlNode) rootElement;
            var rootElements = rootElement.GetElements().ToList();

            // The root itself is the fallback when the column lies within it but in no child, such
            // as a gap between children. If the column is outside the root too, the result is
            // Empty.
            var lastFound = IsOver(root, column) ? root : Empty;

            foreach (var element in rootElements)
            {
                var nestedMultiElementLine = element as IMultiElementLine;
                if (nestedMultiElementLine != null)
                {
                    // Nested lines are searched first, so the deepest match wins over the
                    // enclosing child.
                    var foundLast = GetElementAt(nestedMultiElementLine, column);
                    if (!foundLast.IsEmpty())
                    {
                        return foundLast;
                    }
                }

                // Children are tested in order and the first whose inclusive range contains the
                // column is returned. For example, with children at 1–5 and 7–20, column 8 yields
                // the second child and column 6 falls back to the root.
                if (IsOver(element, column))
                {
                    return element;
                }
            }

            return lastFound;
        }

        protected static IKrlNode GetElementAt(IStatementHolder statementHolder, int line, int column)
        {
            // Holders that span several lines are checked first at their opening and closing
            // elements, which sit on the span's start and end lines.
            var lineSpan = statementHolder as ISpanLines;
            if (lineSpan != null)
            {
                IKrlNode krlNode;
                if (TryGetElementAtColumn(lineSpan, line, column, out krlNode))
                {
                    return krlNode;
                }
            }

            foreach (var directChild in statementHolder.GetStatements())
            {
                var nestedStatementHolder = directChild as IStatementHolder;
                if (nestedStatementHolder != null)
                {
                    var nestedChild = GetElementAt(nestedStatementHolder, line, column);
                    if (!nestedChild.IsEmpty())
                    {
                        return nestedChild;
                    }
                }

                // A statement on the requested line is returned as a whole, without narrowing to
                // the column.
                if (directChild.Line == line)
                {
                    return (KrlElement) directChild;
                }

                // Once a statement starts below the requested line the scan stops, which relies on
                // statements being ordered by line.
                if (directChild.Line > line)
                {
                    break;
                }
            }

            return Empty;
        }

        /// <summary>
        /// Gets the element internal.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <param name="line">The line.</param>
        /// <param name="column">The column.</param>
        /// <returns></returns>
        /// <exception cref="System.InvalidOperationException">Statement must be on the checked line</exception>
        protected static IKrlNode GetElementInternal(IKrlStatement statement, int line, int column)
        {
            // Callers must pass a statement already known to be on the line; anything else throws
            // InvalidOperationException.
            if (!statement.Line.Equals(line))
            {
                throw new InvalidOperationException("Statement must be on the checked line");
            }

            var multiElementLine = statement as IMultiElementLine;
            if (multiElementLine != null)
            {
                var foundLastInChildren = GetElementAt(multiElementLine, column);
                if (!foundLastInChildren.IsEmpty())
                {
                    return foundLastInChildren;
                }

                // A column past the end of the statement yields a synthetic EmptySpace just after
                // it. For example, EndColumn 12 and column 20 give an EmptySpace at column 13,
                // parented to the statement.
                if (column > statement.EndColumn)
                {
                    return new EmptySpace
                    {
                        Parent = (KrlElement)statement,
                        Line = line,
                        Column = statement.EndColumn + 1
                    };
                }
            }

            // Otherwise, including for columns before the statement's start, the statement itself
            // is returned.
            return (KrlElement) statement;
        }

        protected static bool IsOver(IKrlNode element, int column)
        {
            if (element == null)
            {
                return false;
            }

            // Both ends are inclusive, so a node spanning columns 1 to 10 matches both column 1
            // and column 10.
            return (element.Column <= column) && (element.EndColumn >= column);
        }

        private static bool TryGetElementAtColumn(ISpanLines lineSpan, int line, int column, out IKrlNode element)
        {
            // The start and end elements are only resolved when they are multi-element lines.
            // Because the column is already known to lie within them, the nested search returns at
            // least that element itself, never Empty.
            if ((lineSpan.StartLine == line) && IsOver(lineSpan.StartElement, column))
            {
                var multiElementLine = lineSpan.StartElement as IMultiElementLine;
                if (multiElementLine != null)
                {
                    element = GetElementAt(multiElementLine, column);
                    return true;
                }
            }

            if ((lineSpan.EndLine == line) && IsOver(lineSpan.EndElement, column))
            {
                var multiElementLine = lineSpan.EndElement as IMultiElementLine;
                if (multiElementLine != null)
                {
                    element = GetElementAt(multiElementLine, column);
                    return true;
                }
            }

            element = Empty;
            return false;
        }
    }
}
