// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>The margin that shows the line numbers of the visible lines.</summary>
    public class LineNumberMargin : AbstractMargin
    {
        protected Typeface typeface;

        protected double emSize;

        protected int maxLineNumberLength = 1;

        private TextDocument document;

        protected override Size MeasureOverride(Size availableSize)
        {
            this.typeface = new Typeface(
                (FontFamily)this.GetValue(TextBlock.FontFamilyProperty),
                (FontStyle)this.GetValue(TextBlock.FontStyleProperty),
                (FontWeight)this.GetValue(TextBlock.FontWeightProperty),
                (FontStretch)this.GetValue(TextBlock.FontStretchProperty));
            this.emSize = (double)this.GetValue(TextBlock.FontSizeProperty);
            var text = new FormattedText(new string('9', this.maxLineNumberLength), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, this.typeface, this.emSize, Brushes.Black);
            return new Size(text.Width, 0);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var textView = this.TextView;
            if (textView == null || !textView.VisualLinesValid || this.typeface == null)
            {
                return;
            }

            var foreground = (Brush)this.GetValue(Control.ForegroundProperty) ?? Brushes.Black;
            foreach (VisualLine line in textView.VisualLines)
            {
                int lineNumber = line.FirstDocumentLine.LineNumber;
                var text = new FormattedText(lineNumber.ToString(CultureInfo.CurrentCulture), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, this.typeface, this.emSize, foreground);
                double y = line.VisualTop - textView.VerticalOffset;
                drawingContext.DrawText(text, new Point(this.RenderSize.Width - text.Width, y));
            }
        }

        protected override void OnTextViewChanged(TextView oldTextView, TextView newTextView)
        {
            if (oldTextView != null)
            {
                oldTextView.DocumentChanged -= this.OnTextViewDocumentChanged;
                oldTextView.VisualLinesChanged -= this.OnRedrawRequested;
            }

            base.OnTextViewChanged(oldTextView, newTextView);
            if (newTextView != null)
            {
                newTextView.DocumentChanged += this.OnTextViewDocumentChanged;
                newTextView.VisualLinesChanged += this.OnRedrawRequested;
            }

            this.OnTextViewDocumentChanged(null, EventArgs.Empty);
        }

        /// <summary>Called when the text view shows another document: the margin's width follows its line count.</summary>
        protected virtual void OnDocumentChanged(TextDocument oldDocument, TextDocument newDocument)
        {
            if (oldDocument != null)
            {
                oldDocument.TextChanged -= this.OnDocumentTextChanged;
            }

            if (newDocument != null)
            {
                newDocument.TextChanged += this.OnDocumentTextChanged;
            }

            this.OnDocumentTextChanged(null, EventArgs.Empty);
        }

        private void OnTextViewDocumentChanged(object sender, EventArgs e)
        {
            var newDocument = this.TextView?.Document;
            if (newDocument == this.document)
            {
                return;
            }

            var oldDocument = this.document;
            this.document = newDocument;
            this.OnDocumentChanged(oldDocument, newDocument);
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            // The width here is at least one digit; the library reserves room for at least two
            // digits, so the margin of a short document is narrower in this stub.
            int length = Math.Max(1, (this.document?.LineCount ?? 1).ToString(CultureInfo.CurrentCulture).Length);
            if (length != this.maxLineNumberLength)
            {
                this.maxLineNumberLength = length;
                this.InvalidateMeasure();
            }

            this.InvalidateVisual();
        }

        private void OnRedrawRequested(object sender, EventArgs e) => this.InvalidateVisual();
    }
}
