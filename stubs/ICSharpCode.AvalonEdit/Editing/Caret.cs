// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>The caret: an offset in the document, also given as line and column.</summary>
    public sealed class Caret
    {
        private readonly TextArea textArea;
        private TextViewPosition position = new TextViewPosition(1, 1);

        internal Caret(TextArea textArea)
        {
            this.textArea = textArea;
        }

        public event EventHandler PositionChanged;

        public TextViewPosition Position
        {
            get
            {
                this.Validate();
                return this.position;
            }
            set
            {
                // This stub raises PositionChanged even when the new position equals the old one,
                // while AvalonEdit raises it only on a real change.
                this.position = value;
                this.Validate();
                this.PositionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public TextLocation Location
        {
            get => this.Position.Location;
            set => this.Position = new TextViewPosition(value);
        }

        public int Line
        {
            get => this.Position.Line;
            set => this.Position = new TextViewPosition(value, this.position.Column);
        }

        public int Column
        {
            get => this.Position.Column;
            set => this.Position = new TextViewPosition(this.position.Line, value);
        }

        public int VisualColumn => this.Position.Column - 1;

        public double DesiredXPos { get; set; } = double.NaN;

        public int Offset
        {
            get
            {
                TextDocument document = this.textArea.Document;
                if (document == null)
                    return 0;
                TextViewPosition current = this.Position;
                return document.GetOffset(current.Line, current.Column);
            }
            set
            {
                TextDocument document = this.textArea.Document;
                if (document == null)
                    return;
                int offset = Math.Max(0, Math.Min(value, document.TextLength));
                this.Position = new TextViewPosition(document.GetLocation(offset));
                this.DesiredXPos = double.NaN;
            }
        }

        /// <summary>
        /// This does nothing in the stub, while AvalonEdit scrolls the text view so the caret is
        /// visible.
        /// </summary>
        public void BringCaretToView()
        {
        }

        /// <summary>
        /// Show and Hide do nothing in this stub, while in AvalonEdit they make the caret visible
        /// or hidden.
        /// </summary>
        public void Show()
        {
        }

        public void Hide()
        {
        }

        internal void Reset()
        {
            this.position = new TextViewPosition(1, 1);
        }

        private void Validate()
        {
            TextDocument document = this.textArea.Document;
            if (document == null)
                return;
            int line = Math.Max(1, Math.Min(this.position.Line, document.LineCount));
            DocumentLine documentLine = document.GetLineByNumber(line);
            int column = Math.Max(1, Math.Min(this.position.Column, documentLine.Length + 1));
            if (line != this.position.Line || column != this.position.Column)
                this.position = new TextViewPosition(line, column, this.position.VisualColumn);
        }
    }
}
