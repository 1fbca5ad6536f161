using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Indentation;

using JetBrains.Annotations;

namespace BelneVel.Editors.Krl
{
    /// <summary>
    /// AvalonEdit calls IndentLine for a freshly inserted line. The previous line is first
    /// realigned by at most one unindent handler, and then the new line is indented from the
    /// result.
    /// </summary>
    public class KrlIdentationStrategy : IIndentationStrategy
    {
        private readonly List<Regex> indentMarkers = new List<Regex>();
        private readonly List<IUnindentationHandler> unindentMarkers = new List<IUnindentationHandler>();


        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlIdentationStrategy"/> class.
        /// </summary>
        /// <param name="editor">
        /// The editor.
        /// </param>
        public KrlIdentationStrategy(TextEditor editor)
        {
            Editor = editor;

            // ELSE is both an indent marker and an unindent marker. The ELSE line moves back to
            // its IF, and the line after it is indented one step deeper.
            this.indentMarkers.Add(KrlRegularExpressions.If);
            this.indentMarkers.Add(KrlRegularExpressions.Else);

            // Order matters. Only the first handler whose marker matches the previous line is
            // used.
            this.unindentMarkers.Add(new Unindentation(KrlRegularExpressions.Else, KrlRegularExpressions.If, KrlRegularExpressions.EndIf));
            this.unindentMarkers.Add(new Unindentation(KrlRegularExpressions.EndIf, KrlRegularExpressions.If));

            this.indentMarkers.Add(KrlRegularExpressions.While);
            this.unindentMarkers.Add(new Unindentation(KrlRegularExpressions.EndWhile, KrlRegularExpressions.While));

            this.indentMarkers.Add(KrlRegularExpressions.Loop);
            this.unindentMarkers.Add(new Unindentation(KrlRegularExpressions.EndLoop, KrlRegularExpressions.Loop));

            this.indentMarkers.Add(KrlRegularExpressions.For);
            this.unindentMarkers.Add(new Unindentation(KrlRegularExpressions.EndFor, KrlRegularExpressions.For));

            this.indentMarkers.Add(KrlRegularExpressions.Repeat);
            this.unindentMarkers.Add(new Unindentation(KrlRegularExpressions.Until, KrlRegularExpressions.Repeat));

            this.indentMarkers.Add(KrlRegularExpressions.FoldStartLineRegex);
            this.unindentMarkers.Add(new Unindentation(KrlRegularExpressions.FoldEndLineRegex, KrlRegularExpressions.FoldStartLineRegex));

            this.indentMarkers.Add(KrlRegularExpressions.SplineBlock);
            this.unindentMarkers.Add(new Unindentation(KrlRegularExpressions.EndSpline, KrlRegularExpressions.SplineBlock));

            this.indentMarkers.Add(KrlRegularExpressions.Switch);
            this.indentMarkers.Add(KrlRegularExpressions.SwitchCase);
            this.indentMarkers.Add(KrlRegularExpressions.DefaultCase);
            this.unindentMarkers.Add(new Unindentation(KrlRegularExpressions.EndSwitch, KrlRegularExpressions.Switch));
            // The width is read once, here. A null editor gives 0, and later changes to the
            // indentation string do not affect it. With "\t" it is 1 space.
            this.unindentMarkers.Add(new CaseUnindentation(IndentString.Length));
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the editor.
        /// </summary>
        [CanBeNull]
        public TextEditor Editor { get; }

        /// <summary>
        /// Gets the indent string.
        /// </summary>
        [NotNull]
        public string IndentString => Editor != null ? Editor.Options.IndentationString : string.Empty;
        #endregion

        #region Implemented Interfaces

        #region IIndentationStrategy

        /// <summary>
        /// Indent one line
        /// </summary>
        public void IndentLine(TextDocument document, DocumentLine line)
        {
            //Do nothing if there are no previous lines
            var previousLine = line.PreviousLine;
            if (previousLine == null)
            {
                return;
            }
            var previousText = document.GetText(previousLine);
            // The previous line is corrected before the new line copies its whitespace. For
            // example, after ENDIF and Enter, ENDIF moves to its IF's indent and the new line
            // follows it.
            var responsible = this.unindentMarkers.FirstOrDefault(x => x.IsResponsible(previousText));
            responsible?.UnindentLine(document, previousLine);
            if (this.indentMarkers.Any(x => x.IsMatch(previousText)))
            {
                //Indents a line more than the last line
                this.IndentLineOneMoreThanTheLastLine(document, line);
            }
            else
            {
                //Indents a line equal to the last line
                this.IndentLineEqualToLastLine(document, line);
            }
        }

       
        public void IndentLines(TextDocument document, int beginLine, int endLine)
        {
            // beginLine and endLine are 1-based and inclusive, while document.Lines is 0-based.
            // Each line gets one more indent on top of its current whitespace, regardless of the
            // block structure.
            for (var i = beginLine - 1; i < endLine; i++)
            {
                var currentLine = document.Lines[i];
                var segment = TextUtilities.GetWhitespaceAfter(document, currentLine.Offset);
                var whitespace = document.GetText(segment);
                whitespace = AddIndent(whitespace);
                document.Replace(segment, whitespace);
            }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Adds an indent string to the given string
        /// </summary>
        /// <param name="target">
        /// The string to indent
        /// </param>
        /// <returns>
        /// The indented string
        /// </returns>
        [NotNull]
        private string AddIndent([NotNull] string target)
        {
            // When there is no editor, IndentString is empty and the target comes back unchanged.
            return target + this.IndentString;
        }

        /// <summary>
        /// Indent the line equal to the last line.
        /// </summary>
        /// <param name="document">
        /// The document.
        /// </param>
        /// <param name="line">
        /// The line.
        /// </param>
        private void IndentLineEqualToLastLine(TextDocument document, DocumentLine line)
        {
            //Do nothing if there are no previous lines
            var previousLine = line.PreviousLine;
            if (previousLine == null)
            {
                return;
            }
            var previousSegment = TextUtilities.GetWhitespaceAfter(document, previousLine.Offset);
            var currentSegment = TextUtilities.GetWhitespaceAfter(document, line.Offset);
            var whitespace = document.GetText(previousSegment);
            // The previous line's leading whitespace is copied exactly, so a mix of tabs and
            // spaces is kept as it is.
            document.Replace(currentSegment, whitespace);
        }

        /// <summary>
        /// Indent one line more than the last one
        /// </summary>
        /// <param name="document"></param>
        /// <param name="line"></param>
        private void IndentLineOneMoreThanTheLastLine(TextDocument document, DocumentLine line)
        {
            //Do nothing if there are no previous lines
            var previousLine = line.PreviousLine;
            if (previousLine == null)
            {
                return;
            }
            var previousSegment = TextUtilities.GetWhitespaceAfter(document, previousLine.Offset);
            var currentSegment = TextUtilities.GetWhitespaceAfter(document, line.Offset);
            var whitespace = document.GetText(previousSegment);
            whitespace = AddIndent(whitespace);
            document.Replace(currentSegment, whitespace);
        }

        #endregion

        #region Nested Types

        private class Unindentation : IUnindentationHandler
        {
            private readonly Regex anchor;

            private readonly Regex marker;

            private readonly Regex closer;


            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="Unindentation"/> class.
            /// </summary>
            /// <param name="marker">
            /// The marker.
            /// </param>
            /// <param name="anchor">
            /// The anchor.
            /// </param>
            public Unindentation([NotNull] Regex marker, Regex anchor)
            {
                if (marker == null)
                {
                    throw new System.ArgumentNullException("marker");
                }
                this.marker = marker;
                this.anchor = anchor;
                this.closer = marker;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="Unindentation"/> class with a separate
            /// line that closes a nested anchor block.
            /// </summary>
            public Unindentation([NotNull] Regex marker, Regex anchor, Regex closer)
                : this(marker, anchor)
            {
                this.closer = closer ?? marker;
            }

            #endregion

            #region Implemented Interfaces

            #region IUnindentationHandler

            /// <summary>
            /// The is responsible.
            /// </summary>
            /// <param name="text">
            /// The text.
            /// </param>
            /// <returns>
            /// The <see cref="bool"/>.
            /// </returns>
            public bool IsResponsible(string text)
            {
                return this.marker.IsMatch(text);
            }

            /// <summary>
            /// The unindent line.
            /// </summary>
            /// <param name="document">
            /// The document.
            /// </param>
            /// <param name="lineToUnindent">
            /// The line to unindent.
            /// </param>
            public void UnindentLine(TextDocument document, DocumentLine lineToUnindent)
            {
                var markerCounter = 0;
                // The search walks backwards. Each closing line found on the way cancels the next
                // anchor. For example, ENDIF after a nested IF...ENDIF skips the inner IF and
                // aligns with the outer one. If no anchor is left unmatched, the line keeps its
                // whitespace.
                for (var line = lineToUnindent.PreviousLine; line != null; line = line.PreviousLine)
                {
                    var text = document.GetText(line);
                    // The closing line is tested before the anchor, so a line matching both counts
                    // as a closing line.
                    if (this.closer.IsMatch(text))
                    {
                        /*
						 * String is containing a string that shall be remembered.
						 */
                        markerCounter++;
                    }
                    else if (this.anchor.IsMatch(text))
                    {
                        /*
						 * String is containing a string that the remembered string is based on.
						 */
                        if (markerCounter > 0)
                        {
                            markerCounter--;
                        }
                        else
                        {
                            /*
							 * String is properly indented
							 */
                            var segment = TextUtilities.GetWhitespaceAfter(document, line.Offset);
                            var theCurrentWhitespace = document.GetText(segment);
                            document.Replace(TextUtilities.GetWhitespaceAfter(document, lineToUnindent.Offset), theCurrentWhitespace);

                            return;
                        }
                    }
                }
            }

            #endregion

            #endregion
        }

        #endregion
    }

    internal class CaseUnindentation : IUnindentationHandler
    {
        private readonly int indentsize;

        public CaseUnindentation(int indentsize)
        {
            this.indentsize = indentsize;
        }

        public bool IsResponsible(string text)
        {
            return KrlRegularExpressions.IsCaseStatement(text) || KrlRegularExpressions.IsDefaultStatement(text);
        }

        public void UnindentLine(TextDocument document, DocumentLine lineToUnindent)
        {
            // The search walks backwards. The nearest CASE gives its whitespace. If a SWITCH line
            // is reached first, the line goes indentsize spaces deeper than it. DEFAULT lines are
            // passed over. If neither is found, nothing changes. Nested SWITCH...ENDSWITCH blocks
            // are skipped.
            var depth = 0;
            for (var line = lineToUnindent.PreviousLine; line != null; line = line.PreviousLine)
            {
                var text = document.GetText(line);
                if (KrlRegularExpressions.EndSwitch.IsMatch(text))
                {
                    depth++;
                    continue;
                }
                if (depth > 0)
                {
                    if (KrlRegularExpressions.IsSwitchStatement(text))
                    {
                        depth--;
                    }
                    continue;
                }
                if (KrlRegularExpressions.IsCaseStatement(text))
                {
                    var segment = TextUtilities.GetWhitespaceAfter(document, line.Offset);
                    var whitespace = document.GetText(segment);
                    document.Replace(TextUtilities.GetWhitespaceAfter(document, lineToUnindent.Offset), whitespace);

                    return;
                }
                if (KrlRegularExpressions.IsSwitchStatement(text))
                {
                    var segment = TextUtilities.GetWhitespaceAfter(document, line.Offset);
                    var whitespace = document.GetText(segment);
                    whitespace = whitespace + string.Empty.PadRight(this.indentsize, ' ');
                    document.Replace(TextUtilities.GetWhitespaceAfter(document, lineToUnindent.Offset), whitespace);

                    return;
                }
            }
        }
    }
}
