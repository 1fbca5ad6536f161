// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Snippets
{
    /// <summary>An element of a snippet that stays active after insertion (replaceable fields, the caret position).</summary>
    public interface IActiveElement
    {
        void OnInsertionCompleted();

        void Deactivate();
    }

    /// <summary>The insertion of a snippet into a text area.</summary>
    public interface IInsertionContext
    {
        TextArea TextArea { get; }

        T GetService<T>() where T : class;
    }

    /// <summary>Inserts a snippet's elements one after another at the caret.</summary>
    public class InsertionContext : IInsertionContext
    {
        private readonly List<IActiveElement> registeredElements = new List<IActiveElement>();

        public InsertionContext(TextArea textArea, int insertionPosition)
        {
            this.TextArea = textArea ?? throw new ArgumentNullException(nameof(textArea));
            this.Document = textArea.Document;
            this.InsertionPosition = insertionPosition;
            DocumentLine startLine = this.Document.GetLineByOffset(insertionPosition);
            ISegment indentation = TextUtilities.GetWhitespaceAfter(this.Document, startLine.Offset);
            this.Indentation = this.Document.GetText(indentation.Offset, Math.Min(indentation.EndOffset, insertionPosition) - indentation.Offset);
            this.Tab = textArea.Options.IndentationString;
            this.LineTerminator = TextUtilities.GetNewLineFromDocument(this.Document, startLine.LineNumber);
        }

        public TextArea TextArea { get; }

        public TextDocument Document { get; }

        /// <summary>
        /// SelectedText starts empty because the constructor ignores the selection, whereas the
        /// library's constructor takes the selection's text.
        /// </summary>
        public string SelectedText { get; set; } = string.Empty;

        private string Indentation { get; }

        private string Tab { get; }

        private string LineTerminator { get; }

        public int InsertionPosition { get; set; }

        public IEnumerable<IActiveElement> ActiveElements => this.registeredElements;

        public void InsertText(string text)
        {
            // No check of the insertion phase is made here; the library throws
            // InvalidOperationException when text is inserted once insertion has completed.
            if (text == null)
                throw new ArgumentNullException(nameof(text));
            text = text.Replace("\t", this.Tab);
            var builder = new StringBuilder();
            string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                    builder.Append(this.LineTerminator).Append(this.Indentation);
                builder.Append(lines[i]);
            }
            string inserted = builder.ToString();
            this.Document.Insert(this.InsertionPosition, inserted);
            this.InsertionPosition += inserted.Length;
        }

        public void RegisterActiveElement(SnippetElement owner, IActiveElement element)
        {
            if (owner == null)
                throw new ArgumentNullException(nameof(owner));
            if (element == null)
                throw new ArgumentNullException(nameof(element));
            // A second registration for the same owner is accepted here, while the library keys
            // active elements by owner and throws on a duplicate.
            this.registeredElements.Add(element);
        }

        public T GetService<T>() where T : class
        {
            if (typeof(T) == typeof(TextArea))
                return this.TextArea as T;
            if (typeof(T) == typeof(TextDocument))
                return this.Document as T;
            return this.TextArea.GetService(typeof(T)) as T;
        }

        internal void RaiseInsertionCompleted()
        {
            foreach (IActiveElement element in this.registeredElements)
                element.OnInsertionCompleted();
        }

        internal void Deactivate()
        {
            foreach (IActiveElement element in this.registeredElements)
                element.Deactivate();
        }
    }

    /// <summary>A part of a snippet.</summary>
    public abstract class SnippetElement
    {
        public abstract void Insert(InsertionContext context);
    }

    /// <summary>A snippet element holding others.</summary>
    public class SnippetContainerElement : SnippetElement
    {
        public IList<SnippetElement> Elements { get; } = new List<SnippetElement>();

        public override void Insert(InsertionContext context)
        {
            foreach (SnippetElement element in this.Elements)
                element.Insert(context);
        }
    }

    /// <summary>Arguments of a snippet's insertion.</summary>
    public class SnippetInsertionEventArgs : EventArgs
    {
        public SnippetInsertionEventArgs(IInsertionContext context)
        {
            this.Context = context;
        }

        public IInsertionContext Context { get; }
    }

    /// <summary>Arguments of a snippet's completion.</summary>
    public class SnippetCompletionEventArgs : EventArgs
    {
        public SnippetCompletionEventArgs(IInsertionContext context)
        {
            this.Context = context;
        }

        public IInsertionContext Context { get; }
    }

    /// <summary>
    /// A code snippet: its elements are inserted at the caret (replacing the selection); Inserting is raised before
    /// the elements are inserted and Completed once they all are (the stand-in has no interactive field editing).
    /// </summary>
    public class Snippet : SnippetContainerElement
    {
        /// <summary>The current text of the named field, or defaultValue when the snippet has no such field.</summary>
        public string GetElementValue(string name, string defaultValue = null)
        {
            SnippetReplaceableTextElement field = this.Elements.OfType<SnippetReplaceableTextElement>().FirstOrDefault(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase));
            return field == null ? defaultValue : field.CurrentText;
        }

        public event EventHandler<SnippetInsertionEventArgs> Inserting;

        public event EventHandler<SnippetCompletionEventArgs> Completed;

        public void Insert(TextArea textArea)
        {
            if (textArea == null)
                throw new ArgumentNullException(nameof(textArea));
            ISegment selection = textArea.Selection.SurroundingSegment;
            int insertionPosition = textArea.Caret.Offset;
            TextDocument document = textArea.Document;
            document.BeginUpdate();
            try
            {
                string selectedText = string.Empty;
                if (selection != null)
                {
                    selectedText = document.GetText(selection);
                    document.Remove(selection);
                    insertionPosition = selection.Offset;
                    textArea.ClearSelection();
                }
                var context = new InsertionContext(textArea, insertionPosition) { SelectedText = selectedText };
                this.Inserting?.Invoke(this, new SnippetInsertionEventArgs(context));
                this.Insert(context);
                context.RaiseInsertionCompleted();
                if (context.ActiveElements.OfType<SnippetCaretElement.CaretMarker>().FirstOrDefault() is SnippetCaretElement.CaretMarker caret)
                    textArea.Caret.Offset = caret.Offset;
                else
                    textArea.Caret.Offset = context.InsertionPosition;
                // Elements are deactivated right after insertion here; in the library, when
                // editable fields exist, deactivation waits until the user leaves the snippet's
                // interactive mode.
                context.Deactivate();
                this.Completed?.Invoke(this, new SnippetCompletionEventArgs(context));
            }
            finally
            {
                document.EndUpdate();
            }
        }
    }

    /// <summary>Plain text of a snippet.</summary>
    public class SnippetTextElement : SnippetElement
    {
        public string Text { get; set; }

        public override void Insert(InsertionContext context)
        {
            if (this.Text != null)
                context.InsertText(this.Text);
        }
    }

    /// <summary>A field of a snippet whose text the user can replace; bound elements repeat it.</summary>
    public class SnippetReplaceableTextElement : SnippetTextElement
    {
        private readonly Action<TextArea, IActiveElement> activated;

        public SnippetReplaceableTextElement()
        {
        }

        /// <summary>A named field; activated runs once the snippet is inserted (e.g. a macro filling the field).</summary>
        public SnippetReplaceableTextElement(string name, Action<TextArea, IActiveElement> activated)
        {
            this.Name = name;
            this.activated = activated;
        }

        /// <summary>The field's name ($name$ in a snippet file).</summary>
        public string Name { get; set; }

        /// <summary>The field's current text: as typed in the document once inserted, else its default text.</summary>
        public string CurrentText => this.Inserted != null ? this.Inserted.Text : this.Text;

        internal ReplaceableActiveElement Inserted { get; private set; }

        public override void Insert(InsertionContext context)
        {
            int start = context.InsertionPosition;
            base.Insert(context);
            int end = context.InsertionPosition;
            this.Inserted = new ReplaceableActiveElement(context, start, end, this.activated);
            context.RegisterActiveElement(this, this.Inserted);
        }

        /// <summary>The field in the document after insertion.</summary>
        public sealed class ReplaceableActiveElement : IActiveElement
        {
            private readonly AnchorSegment segment;
            private readonly TextArea textArea;
            private readonly Action<TextArea, IActiveElement> activated;

            internal ReplaceableActiveElement(InsertionContext context, int start, int end, Action<TextArea, IActiveElement> activated)
            {
                this.segment = new AnchorSegment(context.Document, start, end - start);
                this.Document = context.Document;
                this.textArea = context.TextArea;
                this.activated = activated;
            }

            private TextDocument Document { get; }

            public string Text => this.Document.GetText(this.segment);

            public void OnInsertionCompleted()
            {
                this.activated?.Invoke(this.textArea, this);
            }

            public void Deactivate()
            {
            }
        }
    }

    /// <summary>Repeats the text of a replaceable element, optionally converted.</summary>
    public class SnippetBoundElement : SnippetElement
    {
        private readonly Func<string, string> converter;

        public SnippetBoundElement()
        {
        }

        /// <summary>Repeats the target's text, converted by the converter.</summary>
        public SnippetBoundElement(SnippetReplaceableTextElement targetElement, Func<string, string> converter)
        {
            this.TargetElement = targetElement;
            this.converter = converter;
        }

        public SnippetReplaceableTextElement TargetElement { get; set; }

        private string ConvertText(string input) => this.converter == null ? input : this.converter(input);

        public override void Insert(InsertionContext context)
        {
            if (this.TargetElement == null)
                return;
            if (this.TargetElement.Inserted == null && this.TargetElement.Text == null)
            {
                // The target comes later and gets its text when the snippet is complete (e.g. from a macro):
                // the bound text is written then.
                TextAnchor anchor = context.Document.CreateAnchor(context.InsertionPosition);
                anchor.MovementType = AnchorMovementType.BeforeInsertion;
                context.RegisterActiveElement(this, new DeferredBoundElement(this, context.Document, anchor));
                return;
            }

            // The bound text is written once, so later edits of the target field are not repeated;
            // the library's bound element follows every change of the target's text.
            string text = this.ConvertText(this.TargetElement.CurrentText);
            if (text != null)
                context.InsertText(text);
        }

        private sealed class DeferredBoundElement : IActiveElement
        {
            private readonly SnippetBoundElement owner;
            private readonly TextDocument document;
            private readonly TextAnchor anchor;

            public DeferredBoundElement(SnippetBoundElement owner, TextDocument document, TextAnchor anchor)
            {
                this.owner = owner;
                this.document = document;
                this.anchor = anchor;
            }

            public void OnInsertionCompleted()
            {
            }

            public void Deactivate()
            {
                string text = this.owner.ConvertText(this.owner.TargetElement.CurrentText ?? string.Empty);
                if (!string.IsNullOrEmpty(text) && !this.anchor.IsDeleted)
                    this.document.Insert(this.anchor.Offset, text);
            }
        }
    }

    /// <summary>Where the caret goes once the snippet is inserted.</summary>
    public class SnippetCaretElement : SnippetElement
    {
        public override void Insert(InsertionContext context)
        {
            context.RegisterActiveElement(this, new CaretMarker(context.Document, context.InsertionPosition));
        }

        /// <summary>The caret position in the document.</summary>
        public sealed class CaretMarker : IActiveElement
        {
            private readonly TextAnchor anchor;

            internal CaretMarker(TextDocument document, int offset)
            {
                this.anchor = document.CreateAnchor(offset);
                this.anchor.SurviveDeletion = true;
            }

            internal int Offset => this.anchor.Offset;

            public void OnInsertionCompleted()
            {
            }

            public void Deactivate()
            {
            }
        }
    }

    /// <summary>The handler that is active while a snippet is edited interactively.</summary>
    public sealed class SnippetInputHandler : TextAreaStackedInputHandler
    {
        /// <summary>
        /// The context is dropped and no keys are handled here; the library's handler keeps it,
        /// moves between fields on Tab and ends the snippet on Return or Escape.
        /// </summary>
        public SnippetInputHandler(InsertionContext context)
            : base(context.TextArea)
        {
        }
    }

    /// <summary>Title, author, description and shortcuts of a snippet file's header element.</summary>
    public class SnippetHeader
    {
        public string Title { get; set; }

        public string Author { get; set; }

        public string Description { get; set; }

        public IList<string> Shortcuts { get; } = new List<string>();

        public static SnippetHeader FromXElement(XElement element)
        {
            if (element == null)
                throw new ArgumentNullException(nameof(element));
            var header = new SnippetHeader
            {
                Title = (string)element.Element(element.Name.Namespace + "Title"),
                Author = (string)element.Element(element.Name.Namespace + "Author"),
                Description = (string)element.Element(element.Name.Namespace + "Description")
            };
            foreach (XElement shortcut in element.Elements(element.Name.Namespace + "Shortcut"))
                header.Shortcuts.Add(shortcut.Value);
            foreach (XElement shortcuts in element.Elements(element.Name.Namespace + "Shortcuts"))
            {
                foreach (XElement shortcut in shortcuts.Elements())
                    header.Shortcuts.Add(shortcut.Value);
            }
            return header;
        }
    }

    /// <summary>
    /// Builds a snippet from the Code element of a snippet file: text, $name$ fields (declared as literals,
    /// repeated occurrences bound to the first), $end$ (caret) and $selected$.
    /// </summary>
    public class SnippetParser
    {
        public Snippet BuildSnippet(XElement snippetElement)
        {
            if (snippetElement == null)
                throw new ArgumentNullException(nameof(snippetElement));
            XNamespace ns = snippetElement.Name.Namespace;
            var defaults = new Dictionary<string, string>(StringComparer.Ordinal);
            XElement declarations = snippetElement.Element(ns + "Declarations");
            if (declarations != null)
            {
                foreach (XElement literal in declarations.Elements())
                {
                    string id = (string)literal.Element(ns + "ID");
                    if (id != null)
                        defaults[id] = (string)literal.Element(ns + "Default") ?? id;
                }
            }
            XElement code = snippetElement.Element(ns + "Code");
            string text = code?.Value ?? snippetElement.Value;
            string delimiter = (string)code?.Attribute("Delimiter") ?? "$";
            var snippet = new Snippet();
            var fields = new Dictionary<string, SnippetReplaceableTextElement>(StringComparer.Ordinal);
            int position = 0;
            while (position < text.Length)
            {
                int start = text.IndexOf(delimiter, position, StringComparison.Ordinal);
                int end = start < 0 ? -1 : text.IndexOf(delimiter, start + delimiter.Length, StringComparison.Ordinal);
                if (start < 0 || end < 0)
                {
                    snippet.Elements.Add(new SnippetTextElement { Text = text.Substring(position) });
                    break;
                }
                if (start > position)
                    snippet.Elements.Add(new SnippetTextElement { Text = text.Substring(position, start - position) });
                string name = text.Substring(start + delimiter.Length, end - start - delimiter.Length);
                if (name.Length == 0)
                    snippet.Elements.Add(new SnippetTextElement { Text = delimiter });
                else if (name == "end")
                    snippet.Elements.Add(new SnippetCaretElement());
                else if (name == "selected")
                    snippet.Elements.Add(new SnippetSelectionElement());
                else if (fields.TryGetValue(name, out SnippetReplaceableTextElement field))
                    snippet.Elements.Add(new SnippetBoundElement { TargetElement = field });
                else
                {
                    field = new SnippetReplaceableTextElement { Name = name, Text = defaults.TryGetValue(name, out string value) ? value : name };
                    fields[name] = field;
                    snippet.Elements.Add(field);
                }
                position = end + delimiter.Length;
            }
            return snippet;
        }
    }

    /// <summary>Inserts the text that was selected when the snippet was inserted.</summary>
    public class SnippetSelectionElement : SnippetElement
    {
        public override void Insert(InsertionContext context)
        {
            if (!string.IsNullOrEmpty(context.SelectedText))
                context.InsertText(context.SelectedText);
        }
    }
}
