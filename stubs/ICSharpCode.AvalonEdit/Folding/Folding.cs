// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Folding
{
    /// <summary>A folding a strategy found: a range and the title shown when it is folded.</summary>
    public class NewFolding : ISegment
    {
        public NewFolding()
        {
        }

        public NewFolding(int start, int end)
        {
            if (!(start <= end))
                throw new ArgumentException("'start' must be less than 'end'");
            this.StartOffset = start;
            this.EndOffset = end;
        }

        public int StartOffset { get; set; }

        public int EndOffset { get; set; }

        public string Name { get; set; }

        public bool DefaultClosed { get; set; }

        public bool IsDefinition { get; set; }

        int ISegment.Offset => this.StartOffset;

        int ISegment.Length => this.EndOffset - this.StartOffset;
    }

    /// <summary>A folding held by a <see cref="FoldingManager"/>; it follows the document's changes.</summary>
    public class FoldingSection : TextSegment
    {
        private bool isFolded;
        private string title;

        public FoldingSection(FoldingManager manager, int startOffset, int endOffset)
        {
            this.Manager = manager;
            this.StartOffset = startOffset;
            this.Length = endOffset - startOffset;
        }

        public FoldingManager Manager { get; }

        public bool IsFolded
        {
            get => this.isFolded;
            set
            {
                if (this.isFolded == value)
                    return;
                // Here only the flag changes and the view is redrawn, so no lines are collapsed.
                // In the library, folding a section hides its lines in the text view.
                this.isFolded = value;
                this.Manager?.Redraw();
            }
        }

        public string Title
        {
            get => this.title;
            set
            {
                this.title = value;
                this.Manager?.Redraw();
            }
        }

        /// <summary>Kept hidden when the view shows the text (smart view).</summary>
        public bool Hidden { get; set; }

        /// <summary>The text the folding covers; setting it replaces that text in the document.</summary>
        public string TextContent
        {
            get => this.Manager?.Document == null ? string.Empty : this.Manager.Document.GetText(this.StartOffset, this.Length);
            set => this.Manager?.Document?.Replace(this.StartOffset, this.Length, value ?? string.Empty);
        }

        public object Tag { get; set; }

        /// <summary>Redraws the folding.</summary>
        public void Invalidate()
        {
            this.Manager?.Redraw();
        }
    }

    /// <summary>The foldings of a document, sorted by start offset and kept in step with the document.</summary>
    public class FoldingManager
    {
        private readonly TextSegmentCollection<FoldingSection> foldings;

        public FoldingManager(TextDocument document)
        {
            this.Document = document ?? throw new ArgumentNullException(nameof(document));
            this.foldings = new TextSegmentCollection<FoldingSection>(document);
        }

        public TextDocument Document { get; }

        internal TextArea TextArea { get; private set; }

        public IEnumerable<FoldingSection> AllFoldings => this.foldings;

        public FoldingSection CreateFolding(int startOffset, int endOffset)
        {
            if (startOffset >= endOffset)
                throw new ArgumentException("startOffset must be less than endOffset");
            if (startOffset < 0 || endOffset > this.Document.TextLength)
                throw new ArgumentException("Folding must be within document boundary");
            var folding = new FoldingSection(this, startOffset, endOffset);
            this.foldings.Add(folding);
            this.Redraw();
            return folding;
        }

        public void RemoveFolding(FoldingSection folding)
        {
            if (folding == null)
                throw new ArgumentNullException(nameof(folding));
            this.foldings.Remove(folding);
            this.Redraw();
        }

        public void Clear()
        {
            this.foldings.Clear();
            this.Redraw();
        }

        public int GetNextFoldedFoldingStart(int startOffset)
        {
            FoldingSection folding = this.foldings.FirstOrDefault(f => f.StartOffset >= startOffset && f.IsFolded);
            return folding?.StartOffset ?? -1;
        }

        public FoldingSection GetNextFolding(int startOffset) => this.foldings.FindFirstSegmentWithStartAfter(startOffset);

        public IList<FoldingSection> GetFoldingsAt(int startOffset) => this.foldings.Where(f => f.StartOffset == startOffset).ToList();

        public IList<FoldingSection> GetFoldingsContaining(int offset) => this.foldings.FindSegmentsContaining(offset).ToList();

        /// <summary>
        /// Replaces the foldings by the new ones (sorted by start offset); foldings found again keep their folded state.
        /// Foldings after firstErrorOffset (when not negative) are kept as they are.
        /// </summary>
        public void UpdateFoldings(IEnumerable<NewFolding> newFoldings, int firstErrorOffset)
        {
            if (newFoldings == null)
                throw new ArgumentNullException(nameof(newFoldings));
            if (firstErrorOffset < 0)
                firstErrorOffset = int.MaxValue;
            List<FoldingSection> oldFoldings = this.foldings.ToList();
            int oldIndex = 0;
            int previousStart = 0;
            foreach (NewFolding newFolding in newFoldings)
            {
                if (newFolding.StartOffset < previousStart)
                    throw new ArgumentException("newFoldings must be sorted by start offset");
                previousStart = newFolding.StartOffset;
                int start = newFolding.StartOffset;
                int end = newFolding.EndOffset;
                if (start == end)
                    continue;
                while (oldIndex < oldFoldings.Count && start > oldFoldings[oldIndex].StartOffset)
                    this.foldings.Remove(oldFoldings[oldIndex++]);
                FoldingSection section;
                if (oldIndex < oldFoldings.Count && start == oldFoldings[oldIndex].StartOffset)
                {
                    section = oldFoldings[oldIndex++];
                    section.Length = end - start;
                }
                else
                {
                    section = this.CreateFolding(start, end);
                    // Every new folding takes DefaultClosed here. The library applies it only on
                    // the first update after the manager is created, so new foldings found later
                    // stay open; it also stores the NewFolding in Tag.
                    section.IsFolded = newFolding.DefaultClosed;
                }
                section.Title = newFolding.Name;
            }
            while (oldIndex < oldFoldings.Count)
            {
                FoldingSection oldSection = oldFoldings[oldIndex++];
                if (oldSection.StartOffset >= firstErrorOffset)
                    break;
                this.foldings.Remove(oldSection);
            }
            this.Redraw();
        }

        /// <summary>Adds a folding manager to the text area's services.</summary>
        public static FoldingManager Install(TextArea textArea)
        {
            if (textArea == null)
                throw new ArgumentNullException(nameof(textArea));
            // Only the service is registered here. The library's Install also adds a folding
            // margin to LeftMargins and an element generator to the text view that draws the
            // folded text.
            var manager = new FoldingManager(textArea.Document);
            manager.TextArea = textArea;
            textArea.TextView.Services.AddService(typeof(FoldingManager), manager);
            return manager;
        }

        public static void Uninstall(FoldingManager manager)
        {
            if (manager == null)
                throw new ArgumentNullException(nameof(manager));
            // A manager that Install did not create is accepted silently here; the library throws
            // ArgumentException for it.
            manager.TextArea?.TextView.Services.RemoveService(typeof(FoldingManager));
            manager.TextArea = null;
        }

        internal void Redraw()
        {
            this.TextArea?.TextView.Redraw();
        }
    }

    /// <summary>Folds XML elements that span more than one line.</summary>
    public class XmlFoldingStrategy
    {
        public void UpdateFoldings(FoldingManager manager, TextDocument document)
        {
            IEnumerable<NewFolding> foldings = this.CreateNewFoldings(document, out int firstErrorOffset);
            manager.UpdateFoldings(foldings, firstErrorOffset);
        }

        public IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            try
            {
                using (var reader = new XmlTextReader(new StringReader(document.Text)) { XmlResolver = null, DtdProcessing = DtdProcessing.Ignore })
                {
                    return this.CreateNewFoldings(document, reader, out firstErrorOffset);
                }
            }
            catch (XmlException)
            {
                firstErrorOffset = 0;
                return Enumerable.Empty<NewFolding>();
            }
        }

        public IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, XmlReader reader, out int firstErrorOffset)
        {
            var stack = new Stack<KeyValuePair<int, string>>();
            var result = new List<NewFolding>();
            var lineInfo = (IXmlLineInfo)reader;
            firstErrorOffset = -1;
            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                    {
                        int offset = document.GetOffset(lineInfo.LineNumber, lineInfo.LinePosition) - 1;
                        stack.Push(new KeyValuePair<int, string>(offset, "<" + reader.Name + ">"));
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement && stack.Count > 0)
                    {
                        KeyValuePair<int, string> start = stack.Pop();
                        int endOffset = document.GetOffset(lineInfo.LineNumber, lineInfo.LinePosition) + reader.Name.Length + 1;
                        if (document.GetLineByOffset(start.Key) != document.GetLineByOffset(Math.Min(endOffset, document.TextLength)))
                            result.Add(new NewFolding(start.Key, Math.Min(endOffset, document.TextLength)) { Name = start.Value });
                    }
                    else if (reader.NodeType == XmlNodeType.Comment)
                    {
                        int offset = document.GetOffset(lineInfo.LineNumber, lineInfo.LinePosition) - 4;
                        int endOffset = offset + reader.Value.Length + 7;
                        if (offset >= 0 && endOffset <= document.TextLength && document.GetLineByOffset(offset) != document.GetLineByOffset(endOffset))
                            result.Add(new NewFolding(offset, endOffset) { Name = "<!--...-->" });
                    }
                }
            }
            catch (XmlException)
            {
                firstErrorOffset = document.TextLength == 0 ? 0 : document.GetOffset(Math.Max(1, lineInfo.LineNumber), Math.Max(1, lineInfo.LinePosition));
            }
            result.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
            return result;
        }
    }
}
