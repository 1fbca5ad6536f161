// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>The selected text of a text area.</summary>
    public abstract class Selection
    {
        protected Selection(TextArea textArea)
        {
            this.TextArea = textArea ?? throw new ArgumentNullException(nameof(textArea));
        }

        internal TextArea TextArea { get; }

        public abstract TextViewPosition StartPosition { get; }

        public abstract TextViewPosition EndPosition { get; }

        public abstract IEnumerable<SelectionSegment> Segments { get; }

        public abstract ISegment SurroundingSegment { get; }

        public virtual bool IsEmpty => this.Length == 0;

        public abstract int Length { get; }

        public virtual bool EnableVirtualSpace => this.TextArea.Options.EnableVirtualSpace;

        public virtual bool IsMultiline
        {
            get
            {
                ISegment surrounding = this.SurroundingSegment;
                if (surrounding == null || this.TextArea.Document == null)
                    return false;
                TextDocument document = this.TextArea.Document;
                return document.GetLineByOffset(surrounding.Offset) != document.GetLineByOffset(surrounding.EndOffset);
            }
        }

        public static Selection Create(TextArea textArea, int startOffset, int endOffset)
        {
            if (startOffset == endOffset)
                return Empty(textArea);
            return new SimpleSelection(textArea, startOffset, endOffset);
        }

        public static Selection Create(TextArea textArea, ISegment segment) => Create(textArea, segment.Offset, segment.EndOffset);

        /// <summary>
        /// An empty selection here is a SimpleSelection from offset 0 to 0, so its positions are at
        /// the start of the document. The library returns a separate empty-selection type whose
        /// position is the caret's.
        /// </summary>
        internal static Selection Empty(TextArea textArea) => new SimpleSelection(textArea, 0, 0);

        public abstract void ReplaceSelectionWithText(string newText);

        public virtual string GetText()
        {
            TextDocument document = this.TextArea.Document;
            if (document == null || this.IsEmpty)
                return string.Empty;
            var builder = new System.Text.StringBuilder();
            foreach (SelectionSegment segment in this.Segments)
                builder.Append(document.GetText(segment));
            return builder.ToString();
        }

        public virtual bool Contains(int offset)
        {
            if (this.IsEmpty)
                return false;
            ISegment surrounding = this.SurroundingSegment;
            return surrounding.Offset <= offset && offset <= surrounding.EndOffset;
        }

        /// <summary>
        /// Only plain text goes into the data object here; the library's selection also adds an
        /// HTML copy of the selected text.
        /// </summary>
        public virtual DataObject CreateDataObject(TextArea textArea)
        {
            var data = new DataObject();
            data.SetText(TextUtilities.NormalizeNewLines(this.GetText(), Environment.NewLine));
            return data;
        }
    }

    /// <summary>A continuous selection between two offsets.</summary>
    internal sealed class SimpleSelection : Selection
    {
        private readonly int startOffset;
        private readonly int endOffset;

        internal SimpleSelection(TextArea textArea, int startOffset, int endOffset)
            : base(textArea)
        {
            this.startOffset = startOffset;
            this.endOffset = endOffset;
        }

        public override TextViewPosition StartPosition => this.Position(this.startOffset);

        public override TextViewPosition EndPosition => this.Position(this.endOffset);

        public override IEnumerable<SelectionSegment> Segments
        {
            get
            {
                if (this.IsEmpty)
                    return new SelectionSegment[0];
                return new[] { new SelectionSegment(Math.Min(this.startOffset, this.endOffset), Math.Max(this.startOffset, this.endOffset)) };
            }
        }

        public override ISegment SurroundingSegment
        {
            get
            {
                if (this.IsEmpty)
                    return null;
                return new SimpleSegment(Math.Min(this.startOffset, this.endOffset), this.Length);
            }
        }

        public override int Length => Math.Abs(this.endOffset - this.startOffset);

        public override void ReplaceSelectionWithText(string newText)
        {
            TextDocument document = this.TextArea.Document;
            if (document == null)
                return;
            if (this.IsEmpty)
            {
                this.TextArea.ReplaceSelectionWithText(newText);
                return;
            }
            // The text is replaced without asking ReadOnlySectionProvider, and a null newText
            // counts as empty. The library's selection throws on null and replaces only the
            // segments the provider lets it delete.
            int offset = Math.Min(this.startOffset, this.endOffset);
            document.Replace(offset, this.Length, newText ?? string.Empty);
            this.TextArea.Caret.Offset = offset + (newText ?? string.Empty).Length;
            this.TextArea.ClearSelection();
        }

        public override bool Equals(object obj) =>
            obj is SimpleSelection other && other.TextArea == this.TextArea && ((this.IsEmpty && other.IsEmpty) || (other.startOffset == this.startOffset && other.endOffset == this.endOffset));

        public override int GetHashCode() => this.startOffset ^ (this.endOffset << 10);

        private TextViewPosition Position(int offset)
        {
            TextDocument document = this.TextArea.Document;
            if (document == null)
                return new TextViewPosition(1, 1);
            return new TextViewPosition(document.GetLocation(Math.Min(offset, document.TextLength)));
        }
    }

    /// <summary>A part of a selection.</summary>
    public class SelectionSegment : ISegment
    {
        public SelectionSegment(int startOffset, int endOffset)
        {
            this.StartOffset = Math.Min(startOffset, endOffset);
            this.EndOffset = Math.Max(startOffset, endOffset);
        }

        public int StartOffset { get; }

        public int EndOffset { get; }

        public int Length => this.EndOffset - this.StartOffset;

        int ISegment.Offset => this.StartOffset;
    }

    /// <summary>Rectangular (column) selection; here the paste of a rectangular block.</summary>
    public sealed class RectangleSelection
    {
        /// <summary>Pastes the lines of the text below one another, starting at the caret column.</summary>
        public static bool PerformRectangularPaste(TextArea textArea, TextViewPosition startPosition, string text, bool selectInsertedText)
        {
            // selectInsertedText is ignored in this stub; the library selects the pasted block
            // when it is true.
            TextDocument document = textArea?.Document;
            if (document == null || text == null)
                return false;
            string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            document.BeginUpdate();
            try
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    int lineNumber = startPosition.Line + i;
                    if (lineNumber > document.LineCount)
                        document.Insert(document.TextLength, Environment.NewLine);
                    DocumentLine line = document.GetLineByNumber(lineNumber);
                    int column = Math.Max(1, startPosition.Column);
                    string padding = column - 1 > line.Length ? new string(' ', column - 1 - line.Length) : string.Empty;
                    document.Insert(Math.Min(line.Offset + column - 1, line.EndOffset), padding + lines[i]);
                }
            }
            finally
            {
                document.EndUpdate();
            }
            return true;
        }
    }

    /// <summary>Decides where text may be inserted or removed.</summary>
    public interface IReadOnlySectionProvider
    {
        bool CanInsert(int offset);

        IEnumerable<ISegment> GetDeletableSegments(ISegment segment);
    }
}
