// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// Editable text with lines by number and offset, anchors that follow the text, change events and an undo stack.
    /// </summary>
    public sealed class TextDocument : ITextSource, INotifyPropertyChanged
    {
        private readonly StringBuilder text = new StringBuilder();
        private readonly List<WeakReference<TextAnchor>> anchors = new List<WeakReference<TextAnchor>>();
        private List<DocumentLine> lines = new List<DocumentLine>();
        private int updateNesting;
        private bool changedInUpdate;
        private string fileName;

        public TextDocument()
            : this(string.Empty)
        {
        }

        public TextDocument(string initialText)
        {
            // A null initial text gives an empty document in this stub, unlike AvalonEdit, which
            // throws ArgumentNullException.
            this.text.Append(initialText ?? string.Empty);
            this.UndoStack = new UndoStack();
            this.RebuildLines(0, 0, 0);
        }

        public TextDocument(IEnumerable<char> initialText)
            : this(initialText == null ? string.Empty : new string(new List<char>(initialText).ToArray()))
        {
        }

        /// <summary>Raised before each change.</summary>
        public event EventHandler<DocumentChangeEventArgs> Changing;

        /// <summary>Raised after each change.</summary>
        public event EventHandler<DocumentChangeEventArgs> Changed;

        /// <summary>Raised after a change, or once at the end of an update that changed the text.</summary>
        public event EventHandler TextChanged;

        public event EventHandler UpdateStarted;

        public event EventHandler UpdateFinished;

        public event EventHandler FileNameChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Text
        {
            get => this.text.ToString();
            set
            {
                // Setting null clears the text in this stub, while AvalonEdit throws
                // ArgumentNullException.
                this.Replace(0, this.text.Length, value ?? string.Empty);
            }
        }

        public int TextLength => this.text.Length;

        public IList<DocumentLine> Lines => new ReadOnlyCollection<DocumentLine>(this.lines);

        public int LineCount => this.lines.Count;

        /// <summary>
        /// This setter accepts null and leaves the old stack's changes in place, unlike AvalonEdit,
        /// which throws on null and clears the old stack before it swaps stacks.
        /// </summary>
        public UndoStack UndoStack { get; set; }

        public string FileName
        {
            get => this.fileName;
            set
            {
                if (this.fileName == value)
                    return;
                this.fileName = value;
                this.FileNameChanged?.Invoke(this, EventArgs.Empty);
                this.OnPropertyChanged(nameof(this.FileName));
            }
        }

        public IServiceProvider ServiceProvider { get; set; }

        public ITextSource CreateSnapshot() => new StringTextSource(this.Text);

        public char GetCharAt(int offset)
        {
            if (offset < 0 || offset >= this.text.Length)
                throw new ArgumentOutOfRangeException(nameof(offset), offset, "0 <= offset < " + this.text.Length);
            return this.text[offset];
        }

        public string GetText(int offset, int length)
        {
            this.CheckRange(offset, length);
            return this.text.ToString(offset, length);
        }

        public string GetText(ISegment segment)
        {
            if (segment == null)
                throw new ArgumentNullException(nameof(segment));
            return this.GetText(segment.Offset, segment.Length);
        }

        public int IndexOf(char c, int startIndex, int count) => this.Text.IndexOf(c, startIndex, count);

        public int IndexOf(string searchText, int startIndex, int count, StringComparison comparisonType) => this.Text.IndexOf(searchText, startIndex, count, comparisonType);

        public DocumentLine GetLineByNumber(int number)
        {
            if (number < 1 || number > this.lines.Count)
                throw new ArgumentOutOfRangeException(nameof(number), number, "Value must be between 1 and " + this.lines.Count);
            return this.lines[number - 1];
        }

        public DocumentLine GetLineByOffset(int offset)
        {
            if (offset < 0 || offset > this.text.Length)
                throw new ArgumentOutOfRangeException(nameof(offset), offset, "0 <= offset <= " + this.text.Length);
            int low = 0;
            int high = this.lines.Count - 1;
            while (low < high)
            {
                int middle = (low + high + 1) / 2;
                if (this.lines[middle].Offset <= offset)
                    low = middle;
                else
                    high = middle - 1;
            }
            return this.lines[low];
        }

        /// <summary>The offset of a 1-based line and column; the column is kept within the line.</summary>
        public int GetOffset(int line, int column)
        {
            DocumentLine documentLine = this.GetLineByNumber(line);
            if (column <= 0)
                return documentLine.Offset;
            if (column > documentLine.Length)
                return documentLine.EndOffset;
            return documentLine.Offset + column - 1;
        }

        public int GetOffset(TextLocation location) => this.GetOffset(location.Line, location.Column);

        public TextLocation GetLocation(int offset)
        {
            DocumentLine line = this.GetLineByOffset(offset);
            return new TextLocation(line.LineNumber, offset - line.Offset + 1);
        }

        public TextAnchor CreateAnchor(int offset)
        {
            if (offset < 0 || offset > this.text.Length)
                throw new ArgumentOutOfRangeException(nameof(offset), offset, "0 <= offset <= " + this.text.Length);
            var anchor = new TextAnchor(this, offset);
            this.anchors.Add(new WeakReference<TextAnchor>(anchor));
            return anchor;
        }

        public void Insert(int offset, string text) => this.Replace(offset, 0, text);

        /// <summary>
        /// The movement type is ignored in this stub. AvalonEdit uses it for anchors that sit at
        /// the insertion offset and keep the default movement.
        /// </summary>
        public void Insert(int offset, string text, AnchorMovementType defaultAnchorMovementType) => this.Replace(offset, 0, text);

        public void Remove(ISegment segment) => this.Replace(segment.Offset, segment.Length, string.Empty);

        public void Remove(int offset, int length) => this.Replace(offset, length, string.Empty);

        public void Replace(ISegment segment, string text) => this.Replace(segment.Offset, segment.Length, text);

        public void Replace(int offset, int length, string text)
        {
            this.CheckRange(offset, length);
            // Null text counts as empty in this stub, while AvalonEdit throws
            // ArgumentNullException.
            text = text ?? string.Empty;
            if (length == 0 && text.Length == 0)
                return;
            this.ApplyChange(new DocumentChangeEventArgs(offset, this.text.ToString(offset, length), text), true);
        }

        /// <summary>Groups the following changes into one undo step; TextChanged is raised once at the end.</summary>
        public void BeginUpdate()
        {
            if (this.updateNesting++ == 0)
            {
                this.UndoStack.StartUndoGroup();
                this.UpdateStarted?.Invoke(this, EventArgs.Empty);
            }
        }

        public void EndUpdate()
        {
            if (this.updateNesting == 0)
                throw new InvalidOperationException("EndUpdate() was called without a matching BeginUpdate().");
            if (--this.updateNesting == 0)
            {
                this.UndoStack.EndUndoGroup();
                if (this.changedInUpdate)
                {
                    this.changedInUpdate = false;
                    this.TextChanged?.Invoke(this, EventArgs.Empty);
                }
                this.UpdateFinished?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Changes the text without recording the change (used by undo and redo).</summary>
        internal void ApplyChange(DocumentChangeEventArgs change, bool record)
        {
            // Unlike AvalonEdit, this stub does not check that the caller is on the document's
            // owner thread. It also does not throw when a Changing or Changed handler changes the
            // document again.
            this.Changing?.Invoke(this, change);
            this.text.Remove(change.Offset, change.RemovalLength).Insert(change.Offset, change.InsertedText);
            this.RebuildLines(change.Offset, change.RemovalLength, change.InsertionLength);
            this.MoveAnchors(change);
            if (record)
                this.UndoStack.Push(this, change);
            this.Changed?.Invoke(this, change);
            if (this.updateNesting > 0)
            {
                this.changedInUpdate = true;
            }
            else
            {
                this.TextChanged?.Invoke(this, EventArgs.Empty);
            }
            this.OnPropertyChanged(nameof(this.Text));
        }

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void CheckRange(int offset, int length)
        {
            if (offset < 0 || offset > this.text.Length)
                throw new ArgumentOutOfRangeException(nameof(offset), offset, "0 <= offset <= " + this.text.Length);
            if (length < 0 || offset + length > this.text.Length)
                throw new ArgumentOutOfRangeException(nameof(length), length, "0 <= length, offset(" + offset + ")+length <= " + this.text.Length);
        }

        private void MoveAnchors(DocumentChangeEventArgs change)
        {
            this.anchors.RemoveAll(reference => !reference.TryGetTarget(out TextAnchor alive) || alive.IsDeleted);
            foreach (WeakReference<TextAnchor> reference in this.anchors.ToArray())
            {
                if (reference.TryGetTarget(out TextAnchor anchor))
                    anchor.Update(change);
            }
        }

        /// <summary>
        /// Splits the text into lines again. Line objects before and after the changed range are kept (with their
        /// new numbers and offsets), lines inside it are reused in order or marked deleted.
        /// </summary>
        private void RebuildLines(int changeOffset, int removalLength, int insertionLength)
        {
            var bounds = new List<int[]>();
            int start = 0;
            for (int i = 0; i < this.text.Length; i++)
            {
                char c = this.text[i];
                if (c != '\r' && c != '\n')
                    continue;
                int delimiter = c == '\r' && i + 1 < this.text.Length && this.text[i + 1] == '\n' ? 2 : 1;
                bounds.Add(new[] { start, i - start, delimiter });
                i += delimiter - 1;
                start = i + 1;
            }
            bounds.Add(new[] { start, this.text.Length - start, 0 });

            List<DocumentLine> old = this.lines;
            int prefix = 0;
            while (prefix < old.Count && prefix < bounds.Count && old[prefix].DelimiterLength > 0 && old[prefix].Offset + old[prefix].TotalLength <= changeOffset)
                prefix++;
            int suffix = 0;
            while (suffix < old.Count - prefix && suffix < bounds.Count - prefix)
            {
                DocumentLine line = old[old.Count - 1 - suffix];
                if (line.Offset > changeOffset && line.Offset >= changeOffset + removalLength)
                    suffix++;
                else
                    break;
            }

            var result = new List<DocumentLine>(bounds.Count);
            for (int i = 0; i < prefix; i++)
                result.Add(old[i]);
            int oldMiddle = old.Count - suffix;
            int next = prefix;
            for (int i = prefix; i < bounds.Count - suffix; i++)
                result.Add(next < oldMiddle ? old[next++] : new DocumentLine(this, 0, 0, 0, 0));
            for (; next < oldMiddle; next++)
                old[next].IsDeleted = true;
            for (int i = old.Count - suffix; i < old.Count; i++)
                result.Add(old[i]);

            for (int i = 0; i < result.Count; i++)
            {
                DocumentLine line = result[i];
                line.LineNumber = i + 1;
                line.Offset = bounds[i][0];
                line.Length = bounds[i][1];
                line.DelimiterLength = bounds[i][2];
            }
            this.lines = result;
        }
    }
}
