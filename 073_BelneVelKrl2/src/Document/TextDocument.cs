/*
 * Keeps editable text in a StringBuilder and sends every edit, from the Text setter, Insert and
 * Remove alike, through Replace. Replace checks the owner thread and the range, raises
 * UpdateStarted and Changing, edits the text, drops the cached line list, moves the anchors, and
 * then raises Changed, TextChanged and UpdateFinished. Lines are split lazily on the first access
 * after an edit. Anchors are held only through weak references, so an anchor nobody keeps is
 * pruned at the next edit. Snapshots copy the current text into a separate read-only source.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// Editable text with line lookup and anchors that follow the text they point at.
    /// </summary>
    public sealed class TextDocument : ITextSource
    {
        private readonly StringBuilder text;
        /// <summary>
        /// Weak references let anchors that are no longer held be garbage-collected; MoveAnchors
        /// drops their dead entries.
        /// </summary>
        private readonly List<WeakReference<TextAnchor>> anchors = new List<WeakReference<TextAnchor>>();
        /// <summary>
        /// Cached split of the text; null means stale, and the next read of Lines rebuilds it
        /// through SplitLines.
        /// </summary>
        private List<DocumentLine> lines;
        /// <summary>
        /// Starts as the thread that constructed the document; Replace throws for calls from any
        /// other thread.
        /// </summary>
        private Thread ownerThread = Thread.CurrentThread;

        public TextDocument(string initialText)
        {
            // A null initial text gives an empty document, not an exception.
            text = new StringBuilder(initialText ?? string.Empty);
        }

        public event EventHandler<TextChangeEventArgs> Changing;

        public event EventHandler<TextChangeEventArgs> Changed;

        public event EventHandler TextChanged;

        public event EventHandler UpdateStarted;

        public event EventHandler UpdateFinished;

        public string Text
        {
            get => text.ToString();
            set => Replace(0, text.Length, value ?? string.Empty);
        }

        public int TextLength => text.Length;

        public IList<DocumentLine> Lines => lines ?? (lines = SplitLines());

        public int LineCount => Lines.Count;

        /// <summary>
        /// Hands the document to another thread; changes from any other thread are refused.
        /// </summary>
        public void SetOwnerThread(Thread newOwner)
        {
            ownerThread = newOwner;
        }

        public ITextSource CreateSnapshot() => new TextSnapshot(Text);

        public TextAnchor CreateAnchor(int offset)
        {
            // An offset equal to TextLength is accepted, which gives an anchor at the very end of
            // the text.
            if (offset < 0 || offset > text.Length)
                throw new ArgumentOutOfRangeException(nameof(offset));
            var anchor = new TextAnchor(this, offset);
            anchors.Add(new WeakReference<TextAnchor>(anchor));
            return anchor;
        }

        public DocumentLine GetLineByNumber(int number) => Lines[number - 1];

        public DocumentLine GetLineByOffset(int offset)
        {
            foreach (var line in Lines)
            {
                // Lines are stored in ascending offset order, so the first line whose EndOffset is
                // not below the offset is returned.
                if (offset <= line.EndOffset)
                    return line;
            }

            // Offsets beyond the end of every line fall back to the last line; SplitLines always
            // yields at least one line, so this index is valid.
            return Lines[Lines.Count - 1];
        }

        /// <summary>
        /// Offset of a 1-based line and column.
        /// </summary>
        public int GetOffset(int line, int column)
        {
            var documentLine = GetLineByNumber(Math.Max(1, Math.Min(line, LineCount)));
            return documentLine.Offset + Math.Max(0, Math.Min(column - 1, documentLine.Length));
        }

        public string GetText(ISegment segment) => GetText(segment.Offset, segment.Length);

        public string GetText(int offset, int length) => text.ToString(offset, length);

        public int IndexOf(string searchText, int startIndex, int count, StringComparison comparisonType)
        {
            // Converts the whole builder to a string on every call; startIndex and count follow
            // the rules of string.IndexOf and throw the same way.
            return Text.IndexOf(searchText, startIndex, count, comparisonType);
        }

        public void Insert(int offset, string newText) => Replace(offset, 0, newText);

        public void Remove(ISegment segment) => Replace(segment.Offset, segment.Length, string.Empty);

        public void Remove(int offset, int length) => Replace(offset, length, string.Empty);

        public void Replace(ISegment segment, string newText) => Replace(segment.Offset, segment.Length, newText);

        public void Replace(int offset, int length, string newText)
        {
            // The thread check comes first, so a refused edit changes nothing and raises no event.
            if (ownerThread != Thread.CurrentThread)
                throw new InvalidOperationException("The document is owned by another thread.");
            // The removed span must lie fully inside the current text; an insert at TextLength
            // with length 0 passes.
            if (offset < 0 || length < 0 || offset + length > text.Length)
                throw new ArgumentOutOfRangeException(nameof(offset));
            newText = newText ?? string.Empty;
            // The removed text is captured before the edit, so handlers of both Changing and
            // Changed see it.
            var args = new TextChangeEventArgs(offset, text.ToString(offset, length), newText);
            UpdateStarted?.Invoke(this, EventArgs.Empty);
            // Changing fires while the old text is still in place, so handlers can still read what
            // is about to go.
            Changing?.Invoke(this, args);
            text.Remove(offset, length).Insert(offset, newText);
            // Dropping the cache is required; otherwise Lines would keep describing the old text.
            lines = null;
            MoveAnchors(offset, length, newText.Length);
            Changed?.Invoke(this, args);
            TextChanged?.Invoke(this, EventArgs.Empty);
            UpdateFinished?.Invoke(this, EventArgs.Empty);
        }

        private void MoveAnchors(int offset, int removedLength, int insertedLength)
        {
            // Dead references are removed first, so the list does not grow with collected anchors.
            anchors.RemoveAll(reference => !reference.TryGetTarget(out _));
            foreach (var reference in anchors)
            {
                if (!reference.TryGetTarget(out var anchor))
                    continue;
                // Anchors after the removed span shift by the length difference, and so does an
                // anchor at the end of a non-empty span; anchors inside the span collapse to its
                // start. Replacing 3 characters at 5 with 1 character moves anchors 10→8, 8→6 and
                // 6→5, while 5 stays. For a pure insert at an anchor, only AfterInsertion moves
                // it: inserting 2 characters at 5 moves it to 7.
                if (anchor.Offset > offset + removedLength
                    || (anchor.Offset == offset + removedLength && anchor.Offset > offset)
                    || (anchor.Offset == offset && removedLength == 0 && anchor.MovementType == AnchorMovementType.AfterInsertion))
                    anchor.Offset += insertedLength - removedLength;
                else if (anchor.Offset > offset)
                    anchor.Offset = offset;
            }
        }

        private List<DocumentLine> SplitLines()
        {
            var result = new List<DocumentLine>();
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] != '\r' && text[i] != '\n')
                    continue;
                // CRLF counts as one two-character delimiter, and a lone CR or LF counts as one
                // character.
                int delimiter = text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n' ? 2 : 1;
                // The stored length excludes the delimiter.
                result.Add(new DocumentLine(result.Count + 1, start, i - start));
                i += delimiter - 1;
                // i already points at the last delimiter character, so the next line starts right
                // after it.
                start = i + 1;
            }

            // The last line is always added, even when empty, so "a\n" gives two lines and text
            // without a break gives one.
            result.Add(new DocumentLine(result.Count + 1, start, text.Length - start));
            return result;
        }

        /// <summary>
        /// Holds the string produced at creation, so later edits to the document do not reach the
        /// snapshot.
        /// </summary>
        private sealed class TextSnapshot : ITextSource
        {
            public TextSnapshot(string text)
            {
                Text = text;
            }

            public string Text { get; }
        }
    }
}
