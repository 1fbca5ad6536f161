using System;

using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Document;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Defines the location of a <see cref="Variable"/> within a document.
    /// </summary>
    internal class DocumentLocation
    {
        [NotNull]
        private readonly TextAnchor variableAnchor;
        private readonly TextAnchor endAnchor;

        /// <summary>
        /// Anchors follow later edits, so the location stays valid as text is inserted or removed
        /// before it.
        /// </summary>
        private DocumentLocation([NotNull] TextAnchor variableAnchor, [NotNull] TextAnchor endAnchor)
        {
            this.variableAnchor = variableAnchor ?? throw new ArgumentNullException(nameof(variableAnchor));
            this.endAnchor = endAnchor ?? throw new ArgumentNullException(nameof(endAnchor));
        }

        /// <summary>Gets the location of a variable by its offset.</summary>
        /// <param name="document">The document.</param>
        /// <param name="insertionOffset">The offset in the document where the variable can be found.</param>
        public static DocumentLocation ForOffset(TextDocument document, int insertionOffset)
        {
            return ForOffset(document, insertionOffset, insertionOffset);
        }

        /// <summary>Gets the location of a variable by its offset.</summary>
        /// <param name="document">The document.</param>
        /// <param name="insertionOffset">The offset in the document where the variable can be found.</param>
        /// <param name="endOffset">The offset in the document where the variable declaration ends.</param>
        public static DocumentLocation ForOffset(TextDocument document, int insertionOffset, int endOffset)
        {
            return new DocumentLocation(
                document.CreateAnchor(insertionOffset),
                document.CreateAnchor(endOffset));
        }

        /// <summary>Creates a <code>DocumentLocation</code> for a given AST node.</summary>
        /// <param name="document">The document.</param>
        /// <param name="node">The AST node for a variable that has been added.</param>
        /// <returns>A <code>DocumentLocation</code> object, pointing to the location of the <svar>node</svar>.</returns>
        public static DocumentLocation FromNode(TextDocument document, IKrlNode node)
        {
            // Column 1 anchors the location at the start of the node's line.
            int nodeOffset = document.GetOffset(node.Line, 1);
            return ForOffset(document, nodeOffset);
        }

        /// <summary>Gets the segment in the document where the variable is placed.</summary>
        public ISegment GetVariableSegment()
        {
            return GetVariableSegment(false, false);
        }

        /// <summary>Gets the segment in the document where the variable is placed.</summary>
        /// <param name="includeIndentation">if set to <c>true</c> the segment will contain the indentation.</param>
        /// <param name="includeLineBreak">if set to <c>true</c> the segment will contain the line break at the end, if any.</param>
        public ISegment GetVariableSegment(bool includeIndentation, bool includeLineBreak)
        {
            var variableLine = variableAnchor.Document.GetLineByOffset(variableAnchor.Offset);
            var endLine = endAnchor.Document.GetLineByOffset(endAnchor.Offset);

            // Without indentation the segment starts after the leading whitespace of the first
            // line.
            int startOffset = includeIndentation 
                ? variableLine.Offset
                : TextUtilities.GetLeadingWhitespace(variableAnchor.Document, variableLine).EndOffset;
            // The next line's start covers CR LF, single-character breaks and the last line.
            int endOffset = includeLineBreak && endLine.LineNumber < endAnchor.Document.LineCount
                ? endAnchor.Document.GetLineByNumber(endLine.LineNumber + 1).Offset 
                : endLine.EndOffset;

            return new TextSegment {StartOffset = startOffset, EndOffset = endOffset};
        }
    }
}
