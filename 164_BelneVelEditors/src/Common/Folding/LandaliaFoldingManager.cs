using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Folding;

namespace BelneVel.Editors.Common.Folding
{
    /// <summary>
    /// The folds of an editor's document, sorted by start offset and kept in step with the document;
    /// installed as a service of the text view, where the editor, renderers and context actions find it.
    /// </summary>
    public class LandaliaFoldingManager
    {
        private readonly TextSegmentCollection<LandaliaFoldingSection> foldings;

        public LandaliaFoldingManager(TextDocument document)
        {
            this.Document = document ?? throw new ArgumentNullException(nameof(document));
            this.foldings = new TextSegmentCollection<LandaliaFoldingSection>(document);
        }

        /// <summary>
        /// The document the folds belong to.
        /// </summary>
        public TextDocument Document { get; }

        /// <summary>
        /// All folds, by start offset.
        /// </summary>
        public IEnumerable<LandaliaFoldingSection> AllFoldings => this.foldings;

        private TextArea TextArea { get; set; }

        /// <summary>
        /// Adds a fold over the given range.
        /// </summary>
        public LandaliaFoldingSection CreateFolding(int startOffset, int endOffset)
        {
            if (startOffset >= endOffset)
            {
                throw new ArgumentException("startOffset must be less than endOffset");
            }

            if (startOffset < 0 || endOffset > this.Document.TextLength)
            {
                throw new ArgumentException("Folding must be within document boundary");
            }

            var folding = new LandaliaFoldingSection(this, startOffset, endOffset);
            this.foldings.Add(folding);
            this.Redraw();
            return folding;
        }

        /// <summary>
        /// Removes a fold.
        /// </summary>
        public void RemoveFolding(LandaliaFoldingSection folding)
        {
            if (folding == null)
            {
                throw new ArgumentNullException(nameof(folding));
            }

            this.foldings.Remove(folding);
            this.Redraw();
        }

        /// <summary>
        /// Removes all folds.
        /// </summary>
        public void Clear()
        {
            this.foldings.Clear();
            this.Redraw();
        }

        /// <summary>
        /// The first fold starting at or after the offset, or null.
        /// </summary>
        public LandaliaFoldingSection GetNextFolding(int startOffset) => this.foldings.FindFirstSegmentWithStartAfter(startOffset);

        /// <summary>
        /// The folds starting at the offset.
        /// </summary>
        public ReadOnlyCollection<LandaliaFoldingSection> GetFoldingsAt(int startOffset) =>
            this.foldings.Where(f => f.StartOffset == startOffset).ToList().AsReadOnly();

        /// <summary>
        /// The folds containing the offset, outermost first.
        /// </summary>
        public ReadOnlyCollection<LandaliaFoldingSection> GetFoldingsContaining(int offset) =>
            this.foldings.FindSegmentsContaining(offset).ToList().AsReadOnly();

        /// <summary>
        /// Replaces the folds by the new ones (sorted by start offset); folds found again at the same
        /// start keep their folded state, new ones start closed when they say so. Folds from
        /// firstErrorOffset on (when not negative) are kept as they are.
        /// </summary>
        public void UpdateFoldings(IEnumerable<NewFolding> newFoldings, int firstErrorOffset)
        {
            if (newFoldings == null)
            {
                throw new ArgumentNullException(nameof(newFoldings));
            }

            if (firstErrorOffset < 0)
            {
                firstErrorOffset = int.MaxValue;
            }

            List<LandaliaFoldingSection> oldFoldings = this.foldings.ToList();
            int oldIndex = 0;
            int previousStart = 0;
            foreach (NewFolding newFolding in newFoldings)
            {
                if (newFolding.StartOffset < previousStart)
                {
                    throw new ArgumentException("newFoldings must be sorted by start offset");
                }

                previousStart = newFolding.StartOffset;
                int start = newFolding.StartOffset;
                int end = newFolding.EndOffset;
                if (start == end)
                {
                    continue;
                }

                while (oldIndex < oldFoldings.Count && start > oldFoldings[oldIndex].StartOffset)
                {
                    this.foldings.Remove(oldFoldings[oldIndex++]);
                }

                LandaliaFoldingSection section;
                if (oldIndex < oldFoldings.Count && start == oldFoldings[oldIndex].StartOffset)
                {
                    section = oldFoldings[oldIndex++];
                    section.Length = end - start;
                }
                else
                {
                    section = this.CreateFolding(start, end);
                    section.IsFolded = newFolding.DefaultClosed;
                }

                section.Title = newFolding.Name;
            }

            while (oldIndex < oldFoldings.Count)
            {
                LandaliaFoldingSection oldSection = oldFoldings[oldIndex++];
                if (oldSection.StartOffset >= firstErrorOffset)
                {
                    break;
                }

                this.foldings.Remove(oldSection);
            }

            this.Redraw();
        }

        /// <summary>
        /// Creates a folding manager for the text area's document and adds it to the text view's services.
        /// </summary>
        public static LandaliaFoldingManager Install(TextArea textArea)
        {
            if (textArea == null)
            {
                throw new ArgumentNullException(nameof(textArea));
            }

            var manager = new LandaliaFoldingManager(textArea.Document);
            manager.TextArea = textArea;
            textArea.TextView.Services.AddService(typeof(LandaliaFoldingManager), manager);
            return manager;
        }

        /// <summary>
        /// Removes the folding manager from its text view's services.
        /// </summary>
        public static void Uninstall(LandaliaFoldingManager manager)
        {
            if (manager == null)
            {
                throw new ArgumentNullException(nameof(manager));
            }

            manager.TextArea?.TextView.Services.RemoveService(typeof(LandaliaFoldingManager));
            manager.TextArea = null;
        }

        internal void Redraw()
        {
            this.TextArea?.TextView.Redraw();
        }
    }
}
