using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JetBrains.Annotations;

using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Folding;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Technology.InlineFormHandling
{
    /// <summary>
    /// Defines the contract for implementations that generaete the KTF inline forms which
    /// are actually view extensions of the code editor.
    /// </summary>
    public class InlineFormElementGenerator : VisualLineElementGenerator, ITextViewConnect
    {
        #region Constants

        /// <summary>
        /// The same key must be used for Disable on creation and Enable on close, or the context
        /// actions stay disabled.
        /// </summary>
        private const string renderDisableKey = "inlineFormIsOpen";

        #endregion Constants

        #region Data fields

        /// <summary>
        /// collapsingOffset to collapsingEndOffset is the text the form stands for: the fold at the
        /// caret, or else the caret line.
        /// </summary>
        private CollapsedLineSection collapsedLineSection;
        private int collapsingEndOffset;
        private int collapsingOffset;
        private InlineFormHost inlineFormHost;
        /// <summary>
        /// Stays 0 until the host is requested a second time, which records the offset used for
        /// scrolling.
        /// </summary>
        private int scrollOffset;

        #endregion Data fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormElementGenerator"/> class.
        /// </summary>
        /// <param name="caretOffset">
        /// The 0-based offset of the position, the caret is currently at. Must not be negative.
        /// </param>
        /// <param name="technologyHandler">The <see cref="ITechnologyHandler"/> presenting the inline form's model and handling events from the UI.</param>
        /// <param name="controlCreationCallback">
        /// A callback function that takes the <paramref name="technologyHandler"/> as input and
        /// returns a <see cref="UserControl"/> that acts as the view.
        /// </param>
        public InlineFormElementGenerator(
            int caretOffset,
            [NotNull] ITechnologyHandler technologyHandler,
            Func<ITechnologyHandler, UIElement> controlCreationCallback)
            : this(caretOffset, technologyHandler, controlCreationCallback, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormElementGenerator"/> class.
        /// </summary>
        /// <param name="caretOffset">
        /// The 0-based offset of the position, the caret is currently at. Must not be negative.
        /// </param>
        /// <param name="technologyHandler">The <see cref="ITechnologyHandler"/> presenting the inline form's model and handling events from the UI.</param>
        /// <param name="controlCreationCallback">
        /// A callback function that takes the <paramref name="technologyHandler"/> as input and
        /// returns a <see cref="UserControl"/> that acts as the view.
        /// </param>
        public InlineFormElementGenerator(
            int caretOffset,
            [NotNull] ITechnologyHandler technologyHandler,
            [NotNull] Func<ITechnologyHandler, UIElement> controlCreationCallback,
            bool change)
        {
            CaretOffset = caretOffset;
            TechnologyHandler = technologyHandler ?? throw new ArgumentNullException(nameof(technologyHandler));
            ControlCreationCallback = controlCreationCallback ?? throw new ArgumentNullException(nameof(controlCreationCallback));
            // When true, the form replaces existing text over the whole range. When false, it is
            // inserted as a zero-length element at the caret.
            Change = change;
        }

        #endregion Constructors

        #region Properties

        public bool Change { get; set; }

        public Func<ITechnologyHandler, UIElement> ControlCreationCallback { get; set; }

        public ITechnologyHandler TechnologyHandler { get; }

        /// <summary>
        /// Gets the text editor this form's view is attached to.
        /// </summary>
        public LandaliaTextEditor TextEditor { get; private set; }

        /// <summary>
        /// Gets the TextView the <see cref="InlineFormHost">host</see> will be attached to.
        /// </summary>
        [CanBeNull]
        private TextView TextView { get; set; }

        private int CaretOffset { get; set; }

        public Action<bool> CloseCallback { get; set; }

        /// <summary>
        /// Null when no fold was found. Otherwise it holds the fold state before opening, so
        /// CloseFolding can restore it.
        /// </summary>
        protected bool? ExistingFoldWasClosed { get; set; }

        #endregion Properties

        #region ITextViewConnect interface

        /// <summary>
        /// Adds the <see cref="InlineFormHost"/> to the given <see cref="TextView"/>.
        /// </summary>
        /// <param name="textView">The <see cref="TextView"/> the generator will be attached to.</param>
        public void AddToTextView(TextView textView)
        {
            TextView = textView;
            // Lets elements inside the view reach the handler; RemoveFromTextView removes it
            // again.
            TextView.Services.AddService(typeof(ITechnologyHandler), TechnologyHandler);
            // The editor registered with the view must be a LandaliaTextEditor, or this cast
            // throws.
            this.TextEditor = (LandaliaTextEditor)this.TextView.Services.GetService(typeof(ICSharpCode.AvalonEdit.TextEditor));

            LandaliaFoldingSection foldAtCursor = GetFold(TextEditor?.GetService<LandaliaFoldingManager>(), CaretOffset);
            if (foldAtCursor != null)
            {
                // save fold state
                ExistingFoldWasClosed = foldAtCursor.IsFolded;

                // open folding temporarily while showing inline form, i.e show lines underneath parameters
                foldAtCursor.IsFolded = false;
                // The form then covers the whole fold, not just the caret line.
                collapsingOffset = foldAtCursor.StartOffset;
                collapsingEndOffset = foldAtCursor.EndOffset;
            }
            else
            {
                // This uses the editor's current caret, not the constructor's offset. CaretOffset
                // is then moved to the line start, where the form is inserted.
                var line = TextEditor.Document.GetLineByOffset(TextEditor.CaretOffset);
                collapsingOffset = line.Offset;
                collapsingEndOffset = line.EndOffset;
                CaretOffset = line.Offset;
            }
        }

        /// <summary>
        /// Removes the <see cref="InlineFormHost"/> from the given <see cref="TextView"/>.
        /// </summary>
        /// <param name="textView">The <see cref="TextView"/> the generator is removed from.</param>
        public void RemoveFromTextView(TextView textView)
        {
            // Collapsed lines are restored before the view reference is cleared.
            RemoveCollapsedLineSection();
            TextView.Services.RemoveService(typeof(ITechnologyHandler));
            TextView = null;
        }
        #endregion ITextViewConnect interface

        #region Public Methods

        public override VisualLineElement ConstructElement(int offset)
        {
            ValidateCollapsedLineSections();
            if(Change)
            {
                // The element spans the whole range, so the first line's text is hidden behind the
                // form and the remaining lines are collapsed. For example, offsets 100 to 160 give
                // a length of 60.
                return new InlineObjectElement(
                 collapsingEndOffset - collapsingOffset,
                 GetOrCreateInlineFormHost(collapsingEndOffset));
            }
            
            InlineFormHost host = GetOrCreateInlineFormHost(offset);
            // Zero length, so no document text is hidden.
            return new InlineObjectElement(0, host);
        }

        /// <summary>
        /// Gets the actual offset at which the host should be added.
        /// </summary>
        public override int GetFirstInterestedOffset(int startOffset)
        {
            if(!Change)
            {
                // Beyond CaretOffset there is nothing to insert; -1 tells the view this generator
                // wants no further offset.
                if (startOffset > CaretOffset)
                {
                    return -1;
                }

                return CaretOffset;
            }

            ValidateCollapsedLineSections();

            // Same rule as above, applied to the start of the range.
            if (startOffset > collapsingOffset)
            {
                return -1;
            }

            return collapsingOffset;
        }

        #endregion Public Methods

        #region Internal Methods

        internal void ValidateCollapsedLineSections()
        {
            if (!Change)
                return;

            var start = TextEditor.Document.GetLineByOffset(collapsingOffset);
            var end = TextEditor.Document.GetLineByOffset(collapsingEndOffset);
            // A range on one line has nothing to collapse, and any earlier collapse is undone.
            if (start == end)
            {
                RemoveCollapsedLineSection();
                return;
            }

            // The first line stays visible because it carries the form element.
            var startCollapsing = start.NextLine;  

            // Lines are collapsed again only when the stored section no longer matches the range's
            // lines. Repeated calls from ConstructElement therefore leave it alone.
            if (collapsedLineSection == null || collapsedLineSection.Start != startCollapsing || collapsedLineSection.End != end)
            {
                if (collapsedLineSection != null)
                    collapsedLineSection.Uncollapse();

                collapsedLineSection = TextView.CollapseLines(startCollapsing, end);

            }
        }

        #endregion Internal Methods

        #region Private Methods
        private void CloseFolding()
        {
            // In change mode the fold is closed again only if it was folded before opening. In
            // insert mode folding is always attempted.
            if (Change && ExistingFoldWasClosed != true)
            {
                return;
            }

            LandaliaFoldingManager foldingManager = TextEditor?.GetService<LandaliaFoldingManager>();
            // Foldings are rebuilt so the fold search runs against the document as it is now.
            TextEditor?.FoldingStrategy.UpdateFoldings(foldingManager, TextEditor.Document);

            LandaliaFoldingSection foldAtCursor = GetFold(foldingManager, CaretOffset + 5);
            if (foldAtCursor != null)
            {
                foldAtCursor.IsFolded = true;
            }
        }

        private void CloseForm(bool accept)
        {
            TextEditor.ContextActionsRenderer.Enable(renderDisableKey);
            // Removing an ITextViewConnect generator calls RemoveFromTextView, which uncollapses
            // the lines and sets TextView to null. TextView must not be used after this line.
            TextView.ElementGenerators.Remove(this);

            DetachEvents();
            RemoveEmptyLine(accept);

            // The handler learns the result before folds are rebuilt and before the caller's
            // callback runs.
            TechnologyHandler?.CloseInlineForm(accept);
            CloseFolding();
            CloseCallback?.Invoke(accept);
        }

        private void DetachEvents()
        {
            inlineFormHost.Cancel -= OnCancel;
            inlineFormHost.Confirm -= OnConfirm;
            inlineFormHost.ParamListVisible -= OnSizeChanged;
        }

        [JetBrains.Annotations.CanBeNull]
        private LandaliaFoldingSection GetFold(LandaliaFoldingManager foldingManager, int offset)
        {
            if (foldingManager == null)
            {
                return null;
            }

            // With exactly one containing fold, none is used. Otherwise the first one in reversed
            // order not titled PARAMETERS is returned, with the title trimmed and case ignored.
            LandaliaFoldingSection[] foldings = foldingManager.GetFoldingsContaining(offset).Reverse().ToArray();
            if (foldings.Length == 1)
            {
                return null;
            }

            foreach (var fold in foldings)
            {
                if (!string.Equals(fold.Title?.Trim(), "PARAMETERS", StringComparison.InvariantCultureIgnoreCase))
                {
                    return fold;
                }
            }

            return null;
        }

        private InlineFormHost GetOrCreateInlineFormHost(int offset)
        {
            if (inlineFormHost == null)
            {
                // The host is created only once; later calls only record the offset for scrolling.
                this.inlineFormHost = new InlineFormHost(TextEditor, ControlCreationCallback);
                inlineFormHost.Cancel += OnCancel;
                inlineFormHost.Confirm += OnConfirm;
                TextEditor.ContextActionsRenderer.Disable(renderDisableKey);

                inlineFormHost.ParamListVisible += OnSizeChanged;
            }
            else
            {
                scrollOffset = offset;
            }

            return inlineFormHost;
        }

        private void OnCancel(object sender, EventArgs e)
        {
            CloseForm(false);
        }

        private void OnConfirm(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (TechnologyHandler.CanCloseInlineForm())
            {
                CloseForm(true);
            }
            else
            {
                // Cancelling keeps the form open when the handler refuses to close it.
                e.Cancel = true;
            }
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            var line = TextEditor.Document.GetLineByOffset(scrollOffset);
            // Scrolls to the line after the one holding scrollOffset.
            TextEditor.ScrollToLine(line.LineNumber + 1);
        }
        private void RemoveCollapsedLineSection()
        {
            // A section that has already been uncollapsed has a null Start, so it is not
            // uncollapsed twice.
            if (collapsedLineSection?.Start != null)
            {
                collapsedLineSection.Uncollapse();
            }
        }

        private void RemoveEmptyLine(bool accept)
        {
            // Only an accepted insertion leaves a blank caret line to clear; change mode never
            // touches it.
            if (accept && !Change)
            {
                var line = TextEditor.Document.GetLineByOffset(CaretOffset);

                if (string.IsNullOrWhiteSpace(TextEditor.Document.GetText(line)))
                {
                    // A DocumentLine segment excludes its delimiter, so the whitespace is cleared
                    // and the line break stays.
                    TextEditor.Document.Replace(line, string.Empty);
                }
            }
        }

        #endregion Private Methods
    }
}
