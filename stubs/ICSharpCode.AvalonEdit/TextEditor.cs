// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>
    /// The editor control: a text area showing one document; selection, caret, clipboard, undo and file access
    /// work on the document. The stand-in draws nothing more than a plain control.
    /// </summary>
    public class TextEditor : Control, IServiceProvider
    {
        public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(
            nameof(Document), typeof(TextDocument), typeof(TextEditor), new FrameworkPropertyMetadata(null, OnDocumentChanged));

        public static readonly DependencyProperty OptionsProperty = DependencyProperty.Register(
            nameof(Options), typeof(TextEditorOptions), typeof(TextEditor), new FrameworkPropertyMetadata(null, OnOptionsChanged));

        /// <summary>
        /// Only stored: the library's change callback makes the text area's document read-only,
        /// which this stub never does.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            nameof(IsReadOnly), typeof(bool), typeof(TextEditor), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsModifiedProperty = DependencyProperty.Register(
            nameof(IsModified), typeof(bool), typeof(TextEditor), new FrameworkPropertyMetadata(false, OnIsModifiedChanged));

        /// <summary>
        /// Only stored, while the library adds or removes a line-number margin when this changes.
        /// </summary>
        public static readonly DependencyProperty ShowLineNumbersProperty = DependencyProperty.Register(
            nameof(ShowLineNumbers), typeof(bool), typeof(TextEditor), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty WordWrapProperty = DependencyProperty.Register(
            nameof(WordWrap), typeof(bool), typeof(TextEditor), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// No change callback here, so setting it colours nothing; the library installs a
        /// highlighting colorizer in the text view.
        /// </summary>
        public static readonly DependencyProperty SyntaxHighlightingProperty = DependencyProperty.Register(
            nameof(SyntaxHighlighting), typeof(IHighlightingDefinition), typeof(TextEditor));

        public static readonly DependencyProperty EncodingProperty = DependencyProperty.Register(
            nameof(Encoding), typeof(Encoding), typeof(TextEditor));

        public static readonly RoutedEvent MouseHoverEvent = TextView.MouseHoverEvent.AddOwner(typeof(TextEditor));

        public static readonly RoutedEvent MouseHoverStoppedEvent = TextView.MouseHoverStoppedEvent.AddOwner(typeof(TextEditor));

        private readonly TextArea textArea;

        public TextEditor()
            : this(new TextArea())
        {
        }

        protected TextEditor(TextArea textArea)
        {
            this.textArea = textArea ?? throw new ArgumentNullException(nameof(textArea));
            this.textArea.TextView.Services.AddService(typeof(TextEditor), this);
            this.Options = this.textArea.Options;
            this.Document = new TextDocument();
            this.AddLogicalChild(this.textArea);
        }

        public event EventHandler TextChanged;

        public event MouseEventHandler MouseHover
        {
            add => this.AddHandler(MouseHoverEvent, value);
            remove => this.RemoveHandler(MouseHoverEvent, value);
        }

        public event MouseEventHandler MouseHoverStopped
        {
            add => this.AddHandler(MouseHoverStoppedEvent, value);
            remove => this.RemoveHandler(MouseHoverStoppedEvent, value);
        }

        public TextArea TextArea => this.textArea;

        public TextDocument Document
        {
            get => (TextDocument)this.GetValue(DocumentProperty);
            set => this.SetValue(DocumentProperty, value);
        }

        public TextEditorOptions Options
        {
            get => (TextEditorOptions)this.GetValue(OptionsProperty);
            set => this.SetValue(OptionsProperty, value);
        }

        public string Text
        {
            get => this.Document?.Text ?? string.Empty;
            set
            {
                TextDocument document = this.GetDocument();
                document.Text = value ?? string.Empty;
                this.CaretOffset = 0;
                document.UndoStack.ClearAll();
            }
        }

        public bool IsReadOnly
        {
            get => (bool)this.GetValue(IsReadOnlyProperty);
            set => this.SetValue(IsReadOnlyProperty, value);
        }

        /// <summary>True while the document differs from the one last loaded or saved.</summary>
        public bool IsModified
        {
            get => (bool)this.GetValue(IsModifiedProperty);
            set => this.SetValue(IsModifiedProperty, value);
        }

        public bool ShowLineNumbers
        {
            get => (bool)this.GetValue(ShowLineNumbersProperty);
            set => this.SetValue(ShowLineNumbersProperty, value);
        }

        public bool WordWrap
        {
            get => (bool)this.GetValue(WordWrapProperty);
            set => this.SetValue(WordWrapProperty, value);
        }

        public IHighlightingDefinition SyntaxHighlighting
        {
            get => (IHighlightingDefinition)this.GetValue(SyntaxHighlightingProperty);
            set => this.SetValue(SyntaxHighlightingProperty, value);
        }

        public Encoding Encoding
        {
            get => (Encoding)this.GetValue(EncodingProperty);
            set => this.SetValue(EncodingProperty, value);
        }

        public int CaretOffset
        {
            get => this.textArea.Caret.Offset;
            set => this.textArea.Caret.Offset = value;
        }

        public int SelectionStart
        {
            get => this.textArea.Selection.IsEmpty ? this.textArea.Caret.Offset : this.textArea.Selection.SurroundingSegment.Offset;
            set => this.Select(value, this.SelectionLength);
        }

        public int SelectionLength
        {
            get => this.textArea.Selection.IsEmpty ? 0 : this.textArea.Selection.SurroundingSegment.Length;
            set => this.Select(this.SelectionStart, value);
        }

        public string SelectedText
        {
            get => this.textArea.Selection.GetText();
            set
            {
                if (this.Document == null)
                    return;
                int start = this.SelectionStart;
                // A null value is written as empty text here, where the library throws
                // ArgumentNullException.
                this.Document.Replace(start, this.SelectionLength, value ?? string.Empty);
                this.Select(start, (value ?? string.Empty).Length);
            }
        }

        public int LineCount => this.Document?.LineCount ?? 1;

        public bool CanUndo => this.Document != null && this.Document.UndoStack.CanUndo;

        public bool CanRedo => this.Document != null && this.Document.UndoStack.CanRedo;

        public double VerticalOffset { get; private set; }

        public double HorizontalOffset { get; private set; }

        /// <summary>
        /// Computed from the line count and default line height, so wrapped lines are not counted;
        /// the library reads extent and viewport heights from its scroll viewer.
        /// </summary>
        public double ExtentHeight => this.LineCount * this.textArea.TextView.DefaultLineHeight;

        public double ViewportHeight => this.ActualHeight;

        public object GetService(Type serviceType) => this.textArea.GetService(serviceType);

        public void Select(int start, int length)
        {
            int documentLength = this.Document?.TextLength ?? 0;
            if (start < 0 || start > documentLength)
                throw new ArgumentOutOfRangeException(nameof(start), start, "Value must be between 0 and " + documentLength);
            if (length < 0 || start + length > documentLength)
                throw new ArgumentOutOfRangeException(nameof(length), length, "Value must be between 0 and " + (documentLength - start));
            this.textArea.Selection = Selection.Create(this.textArea, start, start + length);
            this.textArea.Caret.Offset = start + length;
        }

        public void SelectAll()
        {
            this.Select(0, this.Document?.TextLength ?? 0);
        }

        public void AppendText(string textData)
        {
            TextDocument document = this.GetDocument();
            document.Insert(document.TextLength, textData);
        }

        public void BeginChange()
        {
            this.GetDocument().BeginUpdate();
        }

        public void EndChange()
        {
            this.GetDocument().EndUpdate();
        }

        public bool Undo()
        {
            if (!this.CanUndo)
                return false;
            this.Document.UndoStack.Undo();
            return true;
        }

        public bool Redo()
        {
            if (!this.CanRedo)
                return false;
            this.Document.UndoStack.Redo();
            return true;
        }

        public void Copy()
        {
            ApplicationCommands.Copy.Execute(null, this.textArea);
        }

        public void Cut()
        {
            ApplicationCommands.Cut.Execute(null, this.textArea);
        }

        public void Paste()
        {
            ApplicationCommands.Paste.Execute(null, this.textArea);
        }

        public void Clear()
        {
            this.Text = string.Empty;
        }

        public void Load(Stream stream)
        {
            using (var reader = new StreamReader(stream, this.Encoding ?? Encoding.UTF8, true))
            {
                this.Text = reader.ReadToEnd();
                this.Encoding = reader.CurrentEncoding;
            }
            this.IsModified = false;
        }

        public void Load(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.Load(stream);
            }
        }

        public void Save(Stream stream)
        {
            // With no encoding set this writes UTF-8 with a byte order mark; the library falls
            // back to the StreamWriter default, which writes none.
            var writer = new StreamWriter(stream, this.Encoding ?? Encoding.UTF8);
            writer.Write(this.Text);
            writer.Flush();
            this.IsModified = false;
        }

        public void Save(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                this.Save(stream);
            }
        }

        public void ScrollTo(int line, int column)
        {
            // The column is ignored and the line is put at the top; the library brings the line,
            // and a positive column, into view and can scroll horizontally.
            this.VerticalOffset = Math.Max(0, line - 1) * this.textArea.TextView.DefaultLineHeight;
        }

        public void ScrollToLine(int line)
        {
            this.ScrollTo(line, -1);
        }

        public void ScrollToEnd()
        {
            this.ScrollTo(this.LineCount, -1);
        }

        public void ScrollToVerticalOffset(double offset)
        {
            // Only stored, so no view scrolls, unlike the library, which passes the offset to its
            // scroll viewer.
            this.VerticalOffset = offset;
        }

        public void ScrollToHorizontalOffset(double offset)
        {
            this.HorizontalOffset = offset;
        }

        /// <summary>The document position at a point of the control (the stand-in lays out one line per line height).</summary>
        public TextViewPosition? GetPositionFromPoint(Point point)
        {
            if (this.Document == null)
                return null;
            return this.textArea.TextView.GetPosition(new Point(point.X, point.Y + this.VerticalOffset));
        }

        protected virtual void OnTextChanged(EventArgs e)
        {
            this.TextChanged?.Invoke(this, e);
        }

        protected override AutomationPeer OnCreateAutomationPeer() => new TextEditorAutomationPeer(this);

        protected virtual void OnDocumentChanged(TextDocument oldValue, TextDocument newValue)
        {
            if (oldValue != null)
            {
                oldValue.TextChanged -= this.OnDocumentTextChanged;
                oldValue.UndoStack.PropertyChanged -= this.OnUndoStackPropertyChanged;
            }
            this.textArea.Document = newValue;
            if (newValue != null)
            {
                newValue.TextChanged += this.OnDocumentTextChanged;
                newValue.UndoStack.PropertyChanged += this.OnUndoStackPropertyChanged;
            }
            this.OnTextChanged(EventArgs.Empty);
        }

        protected virtual void OnOptionsChanged(TextEditorOptions oldValue, TextEditorOptions newValue)
        {
            this.textArea.Options = newValue;
        }

        private static void OnDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TextEditor)d).OnDocumentChanged((TextDocument)e.OldValue, (TextDocument)e.NewValue);
        }

        private static void OnOptionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TextEditor)d).OnOptionsChanged((TextEditorOptions)e.OldValue, (TextEditorOptions)e.NewValue);
        }

        private static void OnIsModifiedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextDocument document = ((TextEditor)d).Document;
            if (document == null)
                return;
            if ((bool)e.NewValue)
            {
                if (document.UndoStack.IsOriginalFile)
                    document.UndoStack.DiscardOriginalFileMarker();
            }
            else
            {
                document.UndoStack.MarkAsOriginalFile();
            }
        }

        private void OnUndoStackPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(UndoStack.IsOriginalFile))
                this.SetCurrentValue(IsModifiedProperty, !((UndoStack)sender).IsOriginalFile);
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            this.OnTextChanged(e);
        }

        private TextDocument GetDocument()
        {
            TextDocument document = this.Document;
            if (document == null)
                throw new ArgumentException("Document is null");
            return document;
        }
    }
}
