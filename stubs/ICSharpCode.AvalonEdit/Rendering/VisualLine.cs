// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using ICSharpCode.AvalonEdit.Document;
using System.Globalization;
using System.Windows.Controls;

namespace ICSharpCode.AvalonEdit.Rendering
{
    /// <summary>One line as shown: a document line and the elements its generators and transformers made of it.</summary>
    public sealed partial class VisualLine
    {
        private readonly TextView textView;

        /// <summary>
        /// Elements stays empty, since the stub never runs the view's generators or transformers;
        /// AvalonEdit fills it from them when it builds the line.
        /// </summary>
        internal VisualLine(TextView textView, DocumentLine documentLine)
        {
            this.textView = textView;
            this.FirstDocumentLine = documentLine;
            this.LastDocumentLine = documentLine;
            this.Elements = new ReadOnlyCollection<VisualLineElement>(new List<VisualLineElement>());
        }

        public TextDocument Document => this.textView.Document;

        public DocumentLine FirstDocumentLine { get; }

        public DocumentLine LastDocumentLine { get; }

        public ReadOnlyCollection<VisualLineElement> Elements { get; }

        public int StartOffset => this.FirstDocumentLine.Offset;

        public int VisualLength => this.FirstDocumentLine.Length;

        public double Height => this.textView.DefaultLineHeight;

        public double VisualTop => (this.FirstDocumentLine.LineNumber - 1) * this.textView.DefaultLineHeight;

        /// <summary>
        /// Column and offset are the same number here; in AvalonEdit they differ where elements
        /// such as folds or inline objects are not as wide as their text.
        /// </summary>
        public int GetVisualColumn(int relativeTextOffset) => relativeTextOffset;

        /// <summary>The visual column at a point of the text view (one column per character width).</summary>
        public int GetVisualColumn(Point point) => Math.Max(0, Math.Min(this.VisualLength, (int)Math.Round(point.X / Math.Max(1.0, this.textView.WideSpaceWidth))));

        public int GetRelativeOffset(int visualColumn) => visualColumn;

        /// <summary>
        /// The Baseline mode gives the line top here; AvalonEdit places it at the text line's
        /// baseline.
        /// </summary>
        public Point GetVisualPosition(int visualColumn, VisualYPosition yPositionMode)
        {
            double y = this.VisualTop;
            if (yPositionMode == VisualYPosition.LineBottom || yPositionMode == VisualYPosition.TextBottom)
                y += this.Height;
            else if (yPositionMode == VisualYPosition.LineMiddle || yPositionMode == VisualYPosition.TextMiddle)
                y += this.Height / 2;
            return new Point(visualColumn * this.textView.WideSpaceWidth, y);
        }

        private ReadOnlyCollection<TextLine> textLines;

        /// <summary>The formatted lines of the visual line (one: lines are not wrapped here).</summary>
        public ReadOnlyCollection<TextLine> TextLines => this.textLines ?? (this.textLines = this.FormatTextLines());

        /// <summary>The y position of the text line within the document, at the part the mode names.</summary>
        public double GetTextLineVisualYPosition(TextLine textLine, VisualYPosition yPositionMode)
        {
            double top = this.VisualTop;
            double height = textLine?.Height ?? this.Height;
            switch (yPositionMode)
            {
                case VisualYPosition.LineBottom:
                case VisualYPosition.TextBottom:
                    return top + height;
                case VisualYPosition.LineMiddle:
                case VisualYPosition.TextMiddle:
                    return top + (height / 2);
                case VisualYPosition.Baseline:
                    return top + (textLine?.Baseline ?? height);
                default:
                    return top;
            }
        }

        private ReadOnlyCollection<TextLine> FormatTextLines()
        {
            string text = this.Document == null ? string.Empty : this.Document.GetText(this.FirstDocumentLine.Offset, this.FirstDocumentLine.Length);
            var runProperties = new LineRunProperties(
                new Typeface((FontFamily)this.textView.GetValue(TextBlock.FontFamilyProperty), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal),
                (double)this.textView.GetValue(TextBlock.FontSizeProperty));
            // Lays out the text in the view's font, ignoring element properties; AvalonEdit
            // formats each element's runs and wraps when word wrap is on.
            using (var formatter = TextFormatter.Create())
            {
                var line = formatter.FormatLine(new LineTextSource(text, runProperties), 0, double.MaxValue, new LineParagraphProperties(runProperties), null);
                return new ReadOnlyCollection<TextLine>(new List<TextLine> { line });
            }
        }

        private sealed class LineTextSource : TextSource
        {
            private readonly string text;
            private readonly TextRunProperties properties;

            public LineTextSource(string text, TextRunProperties properties)
            {
                this.text = text;
                this.properties = properties;
            }

            public override TextRun GetTextRun(int textSourceCharacterIndex)
            {
                return textSourceCharacterIndex < this.text.Length
                    ? new TextCharacters(this.text, textSourceCharacterIndex, this.text.Length - textSourceCharacterIndex, this.properties)
                    : new TextEndOfParagraph(1);
            }

            public override TextSpan<CultureSpecificCharacterBufferRange> GetPrecedingText(int textSourceCharacterIndexLimit)
            {
                return new TextSpan<CultureSpecificCharacterBufferRange>(0, new CultureSpecificCharacterBufferRange(CultureInfo.CurrentUICulture, new CharacterBufferRange(string.Empty, 0, 0)));
            }

            public override int GetTextEffectCharacterIndexFromTextSourceCharacterIndex(int textSourceCharacterIndex) => textSourceCharacterIndex;
        }

        private sealed class LineRunProperties : TextRunProperties
        {
            private readonly Typeface typeface;
            private readonly double emSize;

            public LineRunProperties(Typeface typeface, double emSize)
            {
                this.typeface = typeface;
                this.emSize = emSize;
            }

            public override Typeface Typeface => this.typeface;

            public override double FontRenderingEmSize => this.emSize;

            public override double FontHintingEmSize => this.emSize;

            public override TextDecorationCollection TextDecorations => null;

            public override Brush ForegroundBrush => Brushes.Black;

            public override Brush BackgroundBrush => null;

            public override CultureInfo CultureInfo => CultureInfo.CurrentUICulture;

            public override TextEffectCollection TextEffects => null;
        }

        private sealed class LineParagraphProperties : TextParagraphProperties
        {
            private readonly TextRunProperties runProperties;

            public LineParagraphProperties(TextRunProperties runProperties)
            {
                this.runProperties = runProperties;
            }

            public override FlowDirection FlowDirection => FlowDirection.LeftToRight;

            public override TextAlignment TextAlignment => TextAlignment.Left;

            public override double LineHeight => 0;

            public override bool FirstLineInParagraph => true;

            public override TextRunProperties DefaultTextRunProperties => this.runProperties;

            public override TextWrapping TextWrapping => TextWrapping.NoWrap;

            public override TextMarkerProperties TextMarkerProperties => null;

            public override double Indent => 0;
        }
    }

    /// <summary>A piece of a visual line.</summary>
    public abstract class VisualLineElement
    {
        protected VisualLineElement(int visualLength, int documentLength)
        {
            this.VisualLength = visualLength;
            this.DocumentLength = documentLength;
        }

        public int VisualLength { get; }

        public int DocumentLength { get; }

        /// <summary>
        /// Never set in this stub, so it stays 0, as does RelativeTextOffset; AvalonEdit sets both
        /// while it builds the line.
        /// </summary>
        public int VisualColumn { get; internal set; }

        public int RelativeTextOffset { get; internal set; }

        public VisualLineElementTextRunProperties TextRunProperties { get; internal set; } = new VisualLineElementTextRunProperties();

        public Brush BackgroundBrush { get; set; }
    }

    /// <summary>The text properties of an element.</summary>
    public class VisualLineElementTextRunProperties
    {
        public Brush ForegroundBrush { get; private set; }

        public Brush BackgroundBrush { get; private set; }

        /// <summary>
        /// Fixed defaults; AvalonEdit starts each element from the view's own font and size.
        /// </summary>
        public Typeface Typeface { get; private set; } = new Typeface("Consolas");

        public double FontRenderingEmSize { get; private set; } = 13;

        public TextDecorationCollection TextDecorations { get; private set; }

        public void SetForegroundBrush(Brush foregroundBrush)
        {
            this.ForegroundBrush = foregroundBrush;
        }

        public void SetBackgroundBrush(Brush backgroundBrush)
        {
            this.BackgroundBrush = backgroundBrush;
        }

        public void SetTypeface(Typeface typeface)
        {
            this.Typeface = typeface;
        }

        public void SetFontRenderingEmSize(double value)
        {
            this.FontRenderingEmSize = value;
        }

        public void SetTextDecorations(TextDecorationCollection textDecorations)
        {
            this.TextDecorations = textDecorations;
        }
    }

    /// <summary>An element showing a UI element inside the text.</summary>
    public class InlineObjectElement : VisualLineElement
    {
        public InlineObjectElement(int documentLength, UIElement element)
            : base(1, documentLength)
        {
            this.Element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public UIElement Element { get; }
    }

    /// <summary>An element showing a formatted text instead of the document text.</summary>
    public class FormattedTextElement : VisualLineElement
    {
        public FormattedTextElement(string text, int documentLength)
            : base(1, documentLength)
        {
            this.Text = text ?? throw new ArgumentNullException(nameof(text));
        }

        public string Text { get; }
    }

    /// <summary>What an element generator sees while a line is built.</summary>
    public interface ITextRunConstructionContext
    {
        TextDocument Document { get; }

        TextView TextView { get; }

        VisualLine VisualLine { get; }
    }

    /// <summary>Makes elements of parts of the document.</summary>
    public abstract class VisualLineElementGenerator
    {
        protected ITextRunConstructionContext CurrentContext { get; private set; }

        public virtual void StartGeneration(ITextRunConstructionContext context)
        {
            this.CurrentContext = context ?? throw new ArgumentNullException(nameof(context));
        }

        public abstract int GetFirstInterestedOffset(int startOffset);

        public abstract VisualLineElement ConstructElement(int offset);
    }

    /// <summary>Changes the elements of a visual line.</summary>
    public interface IVisualLineTransformer
    {
        void Transform(ITextRunConstructionContext context, IList<VisualLineElement> elements);
    }

    /// <summary>A transformer that changes the elements of a range.</summary>
    public abstract class ColorizingTransformer : IVisualLineTransformer
    {
        protected IList<VisualLineElement> CurrentElements { get; private set; }

        public void Transform(ITextRunConstructionContext context, IList<VisualLineElement> elements)
        {
            this.CurrentElements = elements ?? throw new ArgumentNullException(nameof(elements));
            this.Colorize(context);
            this.CurrentElements = null;
        }

        protected abstract void Colorize(ITextRunConstructionContext context);

        protected void ChangeVisualElements(int visualStartColumn, int visualEndColumn, Action<VisualLineElement> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            foreach (VisualLineElement element in this.CurrentElements)
            {
                // Runs the action on each overlapping element as a whole; AvalonEdit first splits
                // elements at the range edges so only the range changes.
                if (element.VisualColumn < visualEndColumn && element.VisualColumn + element.VisualLength > visualStartColumn)
                    action(element);
            }
        }
    }

    /// <summary>A transformer that colours the document line by line.</summary>
    public abstract class DocumentColorizingTransformer : ColorizingTransformer
    {
        private DocumentLine currentDocumentLine;
        private int firstLineStart;

        protected ITextRunConstructionContext CurrentContext { get; private set; }

        protected override void Colorize(ITextRunConstructionContext context)
        {
            this.CurrentContext = context ?? throw new ArgumentNullException(nameof(context));
            // Only the first document line is coloured; AvalonEdit colours each document line a
            // visual line spans, which matters when a fold joins lines.
            this.currentDocumentLine = context.VisualLine.FirstDocumentLine;
            this.firstLineStart = this.currentDocumentLine.Offset;
            this.ColorizeLine(this.currentDocumentLine);
            this.currentDocumentLine = null;
            this.CurrentContext = null;
        }

        protected abstract void ColorizeLine(DocumentLine line);

        protected void ChangeLinePart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            if (startOffset < this.currentDocumentLine.Offset || startOffset > this.currentDocumentLine.EndOffset)
                throw new ArgumentOutOfRangeException(nameof(startOffset), startOffset, "Value must be between " + this.currentDocumentLine.Offset + " and " + this.currentDocumentLine.EndOffset);
            if (endOffset < startOffset || endOffset > this.currentDocumentLine.EndOffset)
                throw new ArgumentOutOfRangeException(nameof(endOffset), endOffset, "Value must be between " + startOffset + " and " + this.currentDocumentLine.EndOffset);
            VisualLine visualLine = this.CurrentContext.VisualLine;
            int visualStart = visualLine.GetVisualColumn(startOffset - this.firstLineStart);
            int visualEnd = visualLine.GetVisualColumn(endOffset - this.firstLineStart);
            if (visualStart < visualEnd)
                this.ChangeVisualElements(visualStart, visualEnd, action);
        }
    }
}
