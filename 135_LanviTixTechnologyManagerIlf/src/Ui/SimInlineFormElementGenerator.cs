/*
 * An AvalonEdit element generator that shows an inline form inside the editor text. In change mode
 * the form stands in for the span of the enclosing fold, or of the caret line when no fold is
 * found, and the lines after the first are collapsed. In open-new mode a zero-width form element
 * is inserted at the caret. AddToTextView must run before any element is built, because it sets
 * TextEditor, the span and the stored caret. The first ConstructElement creates the host, wires
 * its events and disables context actions. Cancel, or an accepted Confirm, reverses this in
 * CloseForm.
 */
using System;
using System.Linq;
using System.Windows;

using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Folding;

namespace LanviTix.TechnologyManager.Ilf.Ui
{
    /// <summary>
    /// The inline form element generator for the environment of Sim.
    /// </summary>
    public class SimInlineFormElementGenerator : VisualLineElementGenerator, ITextViewConnect
    {
        /// <summary>
        /// Disabled when the host is created and enabled in CloseForm, so context actions stay off
        /// only while the form is open.
        /// </summary>
        private const string RenderDisableKey = "inlineFormIsOpen";

        /// <summary>
        /// Receives the accept flag after every other close step has finished.
        /// </summary>
        private readonly Action<bool> onClosed;

        /// <summary>
        /// The lines hidden under the form in change mode. It is replaced whenever the span's start
        /// or end line changes.
        /// </summary>
        private CollapsedLineSection collapsedLineSection;

        /// <summary>
        /// End of the span replaced by the form in change mode: the fold end, or the caret line's
        /// end excluding the line delimiter.
        /// </summary>
        private int collapsingEndOffset;

        /// <summary>
        /// Start of that span: the fold start, or the caret line's start.
        /// </summary>
        private int collapsingOffset;
        private SimInlineFormHost simInlineFormHost;

        /// <summary>
        /// The offset from the most recent repeat request for the host. OnSizeChanged scrolls
        /// relative to this offset.
        /// </summary>
        private int scrollOffset;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimInlineFormElementGenerator"/> class.
        /// </summary>
        /// <param name="caretOffset">The caret offset.</param>
        /// <param name="technologyHandler">The technology handler.</param>
        /// <param name="controlCreationCallback">The control creation call back.</param>
        /// <param name="change">if set to <c>true</c> [change].</param>
        public SimInlineFormElementGenerator(
            int caretOffset,
            ITechnologyHandler technologyHandler,
            Func<ITechnologyHandler, UIElement> controlCreationCallback,
            bool change,
            ISimGlobalContextManager contextManager,
            Action<bool> onClosed)
        {
            this.onClosed = onClosed;
            CaretOffset = caretOffset;
            // Only the handler and the creation callback are null-checked. A null onClosed is
            // tolerated at close time.
            TechnologyHandler = technologyHandler ?? throw new ArgumentNullException(nameof(technologyHandler));
            ControlCreationCallback = controlCreationCallback ?? throw new ArgumentNullException(nameof(controlCreationCallback));
            Change = change;
            ContextManager = contextManager;
        }

        /// <summary>
        /// Connects the generator to the specified text view.
        /// </summary>
        public void AddToTextView(TextView textView)
        {
            TextView = textView;
            // Registers the handler as a text view service while the generator is attached.
            // RemoveFromTextView takes it away again.
            TextView.Services.AddService(typeof(ITechnologyHandler), TechnologyHandler);
            // This is a direct cast, so an editor service of another type throws here.
            TextEditor = (LandaliaTextEditor)TextView.Services.GetService(typeof(ICSharpCode.AvalonEdit.TextEditor));

            // When a suitable fold contains the caret, its folded state is remembered, it is
            // opened, and its whole range becomes the span. The caret is kept as given.
            var fold = GetFold(TextEditor?.GetService<LandaliaFoldingManager>(), CaretOffset);
            if (fold != null)
            {
                ExistingFoldWasClosed = fold.IsFolded;
                fold.IsFolded = false;
                collapsingOffset = fold.StartOffset;
                collapsingEndOffset = fold.EndOffset;
                return;
            }

            // With no fold, the editor's current caret line becomes the span and the stored caret
            // moves to the line start. For example, a line at offsets 120 to 135 gives a span of
            // 120 to 135 and a caret of 120.
            DocumentLine currentLine = TextEditor.Document.GetLineByOffset(TextEditor.CaretOffset);
            collapsingOffset = currentLine.Offset;
            collapsingEndOffset = currentLine.EndOffset;
            CaretOffset = currentLine.Offset;
        }

        /// <summary>
        /// Disconnects the generator from the specified text view.
        /// </summary>
        public void RemoveFromTextView(TextView textView)
        {
            // Restores collapsed lines and removes the handler service before dropping the text
            // view reference.
            RemoveCollapsedLineSection();
            TextView.Services.RemoveService(typeof(ITechnologyHandler));
            TextView = null;
        }

        /// <summary>
        /// Gets a value indicating whether [change].
        /// </summary>
        public bool Change
        {
            get;
            set;
        }

        public ISimGlobalContextManager ContextManager
        {
            get;
        }

        /// <summary>
        /// Gets the control creation callback.
        /// </summary>
        public Func<ITechnologyHandler, UIElement> ControlCreationCallback
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the technology handler.
        /// </summary>
        public ITechnologyHandler TechnologyHandler
        {
            get;
        }

        public LandaliaTextEditor TextEditor
        {
            get;
            private set;
        }

        /// <summary>
        /// Null when no fold was found. CloseFolding compares it with != true, so null counts as
        /// not closed.
        /// </summary>
        protected bool? ExistingFoldWasClosed { get; set; }

        private int CaretOffset { get; set; }

        private TextView TextView { get; set; }

        /// <summary>
        /// Creates the element associated with the specified document line offset. There is a special value:
        /// When the start offset is equal to the end offset of the last line, the VisualLineElementGenerator has
        /// the chance to report an element that is displayed after the last line terminator
        /// </summary>
        /// <returns>
        /// The created element.
        /// </returns>
        public override VisualLineElement ConstructElement(int offset)
        {
            // In change mode the element's length is the span length, so a span of 120 to 135
            // replaces 15 characters with the form. In open-new mode the length is 0 and no text
            // is hidden.
            ValidateCollapsedLineSections();

            if (Change)
            {
                return new InlineObjectElement(
                    collapsingEndOffset - collapsingOffset,
                    GetOrCreateInlineFormHost(collapsingEndOffset));
            }

            var element = GetOrCreateInlineFormHost(offset);

            return new InlineObjectElement(0, element);
        }

        /// <summary>
        /// Gets the first offset >= startOffset where the generator wants to construct
        /// an element. Return -1 to signal no interest.
        /// </summary>
        public override int GetFirstInterestedOffset(int startOffset)
        {
            // Reports interest at a single offset. In open-new mode a caret of 120 gives 120 for a
            // start of 100 and -1 for a start of 121. Change mode does the same with the span
            // start, after refreshing the collapse.
            if (!Change)
            {
                if (startOffset > CaretOffset)
                {
                    return -1;
                }

                return CaretOffset;
            }

            ValidateCollapsedLineSections();

            if (startOffset > collapsingOffset)
            {
                return -1;
            }

            return collapsingOffset;
        }

        internal void ValidateCollapsedLineSections()
        {
            if (!Change)
            {
                return;
            }

            var document = TextEditor.Document;
            var startLine = document.GetLineByOffset(collapsingOffset);
            var endLine = document.GetLineByOffset(collapsingEndOffset);

            if (startLine == endLine)
            {
                RemoveCollapsedLineSection();
                return;
            }

            DocumentLine actualStart = startLine.NextLine;

            if (collapsedLineSection == null || collapsedLineSection.Start != actualStart || collapsedLineSection.End != endLine)
            {
                collapsedLineSection?.Uncollapse();
                collapsedLineSection = TextView.CollapseLines(actualStart, endLine);
            }
        }

        private Syritia.UIFramework.IContext GetParameterListViewContext()
        {
            return ContextManager.GetContext("ParameterListView");
        }

        private Syritia.UIFramework.IContext GetSoftKeyBarContext()
        {
            return ContextManager.GetContext("CurrentSoftKeyBar");
        }

        private void CloseFolding()
        {
            //On change the fold is only closed again if it was closed before
            if (Change && ExistingFoldWasClosed != true)
            {
                return;
            }

            LandaliaFoldingManager foldingManager = TextEditor?.GetService<LandaliaFoldingManager>();
            // Foldings are recomputed first, because the edit may have moved them, before the
            // enclosing fold near the caret is looked up and folded.
            TextEditor?.FoldingStrategy.UpdateFoldings(foldingManager, TextEditor.Document);
            var fold = GetFold(foldingManager, CaretOffset + 5);

            if (fold != null)
            {
                fold.IsFolded = true;
            }
        }

        private void CloseForm(bool accept)
        {
            // Context actions are enabled again and the generator is removed from the view before
            // the host events are detached. On accept, a blank line is emptied. Then the handler
            // closes its form, folding is restored, and onClosed is told whether the form was
            // accepted.
            TextEditor.ContextActionsRenderer.Enable(RenderDisableKey);
            TextView.ElementGenerators.Remove(this);

            DetachEvents();

            RemoveEmptyLine(accept);
            TechnologyHandler?.CloseInlineForm(accept);

            CloseFolding();

            onClosed?.Invoke(accept);
        }

        private void DetachEvents()
        {
            simInlineFormHost.Cancel -= OnCancel;
            simInlineFormHost.Confirm -= OnConfirm;
            simInlineFormHost.ParamListVisible -= OnSizeChanged;
        }

        private LandaliaFoldingSection GetFold(LandaliaFoldingManager foldingManager, int offset)
        {
            if (foldingManager == null)
            {
                return null;
            }

            // Takes the folds containing the offset in reversed order. When exactly one fold
            // contains the offset, no fold is returned. Otherwise the result is the first fold
            // whose trimmed title is not "PARAMETERS", compared case-insensitively. No folds, or
            // only "PARAMETERS" folds, also give null.
            var kfs = foldingManager.GetFoldingsContaining(offset).Reverse().ToArray();

            if (kfs.Length == 1)
            {
                return null;
            }

            foreach (var fold in kfs)
            {
                if (!string.Equals(fold.Title?.Trim(), "PARAMETERS", StringComparison.InvariantCultureIgnoreCase))
                {
                    return fold;
                }
            }

            return null;
        }

        private SimInlineFormHost GetOrCreateInlineFormHost(int offset)
        {
            // The host is created once per generator. Later requests reuse it and only record the
            // offset for scrolling.
            if (simInlineFormHost == null)
            {
                simInlineFormHost = new SimInlineFormHost(
                    TextEditor,
                    ControlCreationCallback,
                    GetSoftKeyBarContext(),
                    GetParameterListViewContext());

                simInlineFormHost.Cancel += OnCancel;
                simInlineFormHost.Confirm += OnConfirm;
                // From here until CloseForm, context actions are suppressed under
                // RenderDisableKey.
                TextEditor.ContextActionsRenderer.Disable(RenderDisableKey);

                simInlineFormHost.ParamListVisible += OnSizeChanged;
            }
            else //Scrolling offset for context actions
            {
                scrollOffset = offset;
            }

            return simInlineFormHost;
        }

        private void OnCancel(object sender, EventArgs e)
        {
            CloseForm(false);
        }

        private void OnConfirm(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closes only when the handler allows it. Otherwise Cancel is set, which the host can
            // use to keep the form open.
            if (TechnologyHandler.CanCloseInlineForm())
            {
                CloseForm(true);
                return;
            }

            e.Cancel = true;
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            var curline = TextEditor.Document.GetLineByOffset(scrollOffset);
            TextEditor.ScrollToLine(curline.LineNumber + 1);
        }

        private void RemoveCollapsedLineSection()
        {
            // Uncollapse runs only when a section exists with a start line. The reference itself
            // is kept.
            if (collapsedLineSection?.Start != null)
            {
                collapsedLineSection.Uncollapse();
            }
        }

        private void RemoveEmptyLine(bool accept)
        {
            // Acts only on accept in open-new mode. If the line at the stored caret is empty or
            // whitespace, its text is cleared. The line delimiter lies outside the DocumentLine
            // segment, so the line itself remains.
            if (!accept)
            {
                return;
            }

            if (!Change)
            {
                DocumentLine currentLine = TextEditor.Document.GetLineByOffset(CaretOffset);
                if (string.IsNullOrWhiteSpace(TextEditor.Document.GetText(currentLine)))
                {
                    TextEditor.Document.Replace(currentLine, string.Empty);
                }
            }
        }
    }
}
