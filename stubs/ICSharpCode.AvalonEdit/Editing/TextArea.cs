// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Indentation;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>The editing area: the text view, the caret, the selection, margins and input handlers.</summary>
    public class TextArea : Control, IServiceProvider
    {
        private readonly ObservableCollection<UIElement> leftMargins = new ObservableCollection<UIElement>();
        private readonly List<TextAreaStackedInputHandler> stackedInputHandlers = new List<TextAreaStackedInputHandler>();
        private TextDocument document;
        private TextEditorOptions options;
        private Selection selection;

        public TextArea()
            : this(new TextView())
        {
        }

        protected TextArea(TextView textView)
        {
            this.TextView = textView ?? throw new ArgumentNullException(nameof(textView));
            this.TextView.Services.AddService(typeof(TextArea), this);
            this.Caret = new Caret(this);
            this.selection = Selection.Empty(this);
            this.options = new TextEditorOptions();
            this.DefaultInputHandler = new TextAreaDefaultInputHandler(this);
            this.ReadOnlySectionProvider = NoReadOnlySections.Instance;
        }

        public event EventHandler DocumentChanged;

        public event EventHandler OptionChanged;

        public event EventHandler SelectionChanged;

        public event TextCompositionEventHandler TextEntered;

        public TextView TextView { get; }

        public Caret Caret { get; }

        public TextDocument Document
        {
            get => this.document;
            set
            {
                if (this.document == value)
                    return;
                this.document = value;
                this.TextView.Document = value;
                this.Caret.Reset();
                this.ClearSelection();
                this.DocumentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public TextEditorOptions Options
        {
            get => this.options;
            set
            {
                this.options = value ?? new TextEditorOptions();
                this.TextView.Options = this.options;
                this.OptionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Selection Selection
        {
            get => this.selection;
            set
            {
                // Here a null value becomes an empty selection, and a selection made for another
                // text area is accepted. The library throws for both.
                Selection newValue = value ?? Selection.Empty(this);
                if (this.selection.Equals(newValue))
                    return;
                this.selection = newValue;
                this.SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Brush SelectionBrush { get; set; }

        public Brush SelectionForeground { get; set; }

        public Pen SelectionBorder { get; set; }

        public double SelectionCornerRadius { get; set; }

        public ObservableCollection<UIElement> LeftMargins => this.leftMargins;

        public IReadOnlySectionProvider ReadOnlySectionProvider { get; set; }

        public IIndentationStrategy IndentationStrategy { get; set; }

        public TextAreaDefaultInputHandler DefaultInputHandler { get; }

        public IList<TextAreaStackedInputHandler> StackedInputHandlers => this.stackedInputHandlers.AsReadOnly();

        public void PushStackedInputHandler(TextAreaStackedInputHandler inputHandler)
        {
            if (inputHandler == null)
                throw new ArgumentNullException(nameof(inputHandler));
            this.stackedInputHandlers.Add(inputHandler);
            inputHandler.Attach();
        }

        public void PopStackedInputHandler(TextAreaStackedInputHandler inputHandler)
        {
            // Only the given handler is removed and detached here; the library also pops and
            // detaches every handler pushed after it.
            if (this.stackedInputHandlers.Contains(inputHandler))
            {
                this.stackedInputHandlers.Remove(inputHandler);
                inputHandler.Detach();
            }
        }

        public void ClearSelection()
        {
            this.Selection = Selection.Empty(this);
        }

        public object GetService(Type serviceType) => this.TextView.Services.GetService(serviceType);

        internal void ReplaceSelectionWithText(string newText)
        {
            if (this.document == null)
                return;
            if (this.selection.IsEmpty)
            {
                int offset = this.Caret.Offset;
                if (!this.ReadOnlySectionProvider.CanInsert(offset))
                    return;
                this.document.Insert(offset, newText);
                this.Caret.Offset = offset + newText.Length;
            }
            else
            {
                ISegment segment = this.selection.SurroundingSegment;
                this.document.Replace(segment, newText);
                this.Caret.Offset = segment.Offset + newText.Length;
                this.ClearSelection();
            }
        }

        private sealed class NoReadOnlySections : IReadOnlySectionProvider
        {
            public static readonly NoReadOnlySections Instance = new NoReadOnlySections();

            public bool CanInsert(int offset) => true;

            public IEnumerable<ISegment> GetDeletableSegments(ISegment segment) => new[] { segment };
        }
    }
}
