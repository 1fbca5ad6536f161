/*
 * Renders text as colored and styled runs inside a WPF TextBlock, rebuilding its Inlines whenever
 * Text, SyntaxHighlighting or CustomHighlighting changes. Each rebuild loads the text into an
 * AvalonEdit TextDocument and builds one RichSpanSegment tree per line. Custom highlights are
 * inserted first and syntax-highlighter sections second, and each insertion splits plain text
 * pieces into nested styled spans. Each tree then becomes a WPF Span, with LineBreak elements
 * between lines. An isUpdating flag, shared by coercion and the update path, blocks re-entrant
 * rebuilds and pins Text to the value being rendered.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace BelneVel.Editors.Controls
{
    public class RichTextBlock : TextBlock
    {
        public static readonly DependencyProperty SyntaxHighlightingProperty;
        public static readonly DependencyProperty CustomHighlightingProperty;
        /// <summary>
        /// currentText holds the value the running or most recent rebuild started from. isUpdating
        /// is true only inside StartUpdate's try block. CoerceTextValue reads both.
        /// </summary>
        private string currentText;
        private bool isUpdating;

        public RichTextBlock()
        {
            isUpdating = false;
            currentText = string.Empty;
        }

        public IEnumerable<ILineHighlighting> CustomHighlighting
        {
            get { return (IEnumerable<ILineHighlighting>)GetValue(CustomHighlightingProperty); }
            set { SetValue(CustomHighlightingProperty, value); }
        }

        public IHighlightingDefinition SyntaxHighlighting
        {
            get { return (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty); }
            set { SetValue(SyntaxHighlightingProperty, value); }
        }

        static RichTextBlock()
        {
            // A change to either highlighting property rebuilds from the current Text. Text's
            // metadata is overridden so that a change rebuilds from the new value, and every
            // incoming value passes through CoerceTextValue.
            SyntaxHighlightingProperty = DependencyProperty.Register(
                name: "SyntaxHighlighting",
                propertyType: typeof(IHighlightingDefinition),
                ownerType: typeof(RichTextBlock),
                typeMetadata: new PropertyMetadata(defaultValue: null, propertyChangedCallback: (d, e) => { ((RichTextBlock)d).StartUpdate(); }));

            CustomHighlightingProperty = DependencyProperty.Register(
                name: "CustomHighlighting",
                propertyType: typeof(IEnumerable<ILineHighlighting>),
                ownerType: typeof(RichTextBlock),
                typeMetadata: new PropertyMetadata(defaultValue: null, propertyChangedCallback: (d, e) => { ((RichTextBlock)d).StartUpdate(); }));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(RichTextBlock), new FrameworkPropertyMetadata(typeof(RichTextBlock)));

            TextProperty.OverrideMetadata(
                typeof(RichTextBlock),
                new FrameworkPropertyMetadata(
                    defaultValue: string.Empty,
                    propertyChangedCallback: (DependencyObject o, DependencyPropertyChangedEventArgs args) =>
                    {
                        ((RichTextBlock)o).StartUpdate((string)args.NewValue);
                    },
                    coerceValueCallback: (DependencyObject o, object value) =>
                    {
                        return ((RichTextBlock)o).CoerceTextValue((string)value);
                    }));
        }

        /// <summary>
        /// Section offsets are document offsets, like the segment's own, so no conversion is
        /// needed. Sections without a color are skipped, and brushes are resolved with a null
        /// context.
        /// </summary>
        private static void AssignSyntaxHighlighting(RichSpanSegment spanSegment, HighlightedLine highlightLine)
        {
            foreach (var item in highlightLine.Sections)
            {
                if (spanSegment.IsDisjointTo(item.Offset, item.Offset + item.Length))
                {
                    continue;
                }

                if (item.Color == null)
                {
                    continue;
                }
                
                var background = item.Color.Background?.GetBrush(null);
                var foreground = item.Color.Foreground?.GetBrush(null);
                var fontWeight = item.Color.FontWeight;
                var fontStyle = item.Color.FontStyle;

                spanSegment.InsertSpan(item.Offset, item.Offset + item.Length, background, foreground, fontWeight, fontStyle);
            }
        }

        private static void AssignCustomHighlighting(TextDocument document, RichSpanSegment spanSegment, IEnumerable<ILineHighlighting> customHighlighting)
        {
            foreach (var item in customHighlighting)
            {
                if (item.Line <= 0 || item.Line > document.LineCount)
                {
                    continue;
                }

                var line = document.GetLineByNumber(item.Line);
                var startOffset = line.Offset + item.Column - 1;
                var endOffset = startOffset + item.Length;
                if (spanSegment.IsDisjointTo(startOffset, endOffset))
                {
                    continue;
                }

                spanSegment.InsertSpan(startOffset, endOffset, item.Background, item.Foreground, item.FontWeight, item.FontStyle);
            }
        }

        /// <summary>
        /// While a rebuild runs, any new value is replaced by currentText, so Text stays the text
        /// being rendered. Otherwise null becomes an empty string.
        /// </summary>
        private object CoerceTextValue(string value)
        {
            if (isUpdating)
            {
                return currentText;
            }

            if (value == null)
            {
                return string.Empty;
            }

            return value;
        }

        private void StartUpdate()
        {
            this.StartUpdate(Text);
        }

        private void StartUpdate(string value)
        {
            // A call made while a rebuild is running returns at once. The finally block clears the
            // flag even if Update throws, so later changes still trigger rebuilds.
            if (isUpdating)
            {
                return;
            }

            currentText = value;
            try
            {
                isUpdating = true;
                Update(value);
            }
            finally
            {
                isUpdating = false;
            }
        }

        /// <summary>
        /// Each call builds a fresh document from the value. Nothing from earlier rebuilds is
        /// reused except the Inlines collection, which is cleared first.
        /// </summary>
        private void Update(string value)
        {
            var document = new TextDocument(value);
            var highlighter = SyntaxHighlighting == null ? null : new DocumentHighlighter(document, SyntaxHighlighting.MainRuleSet);
            // The custom items are materialized once because they are enumerated again for every
            // line; an existing IList is used as is.
            var customHighlighting = this.CustomHighlighting as IList<ILineHighlighting> ?? this.CustomHighlighting?.ToList();

            var inlines = this.Inlines;
            inlines.Clear();

            var first = true;
            foreach (var line in document.Lines)
            {
                // Breaks go only between lines, so n document lines give n-1 LineBreaks. A
                // trailing newline produces an empty last line and therefore still one break.
                if (!first)
                {
                    inlines.Add(new LineBreak());
                }

                // The root segment covers the line's text without its delimiter, because
                // DocumentLine.Length excludes the newline.
                var spanSegment = new RichSpanSegment(document, line.Offset, line.Length);

                // Custom highlights go in before syntax sections. Later insertions recurse into
                // existing spans, so syntax spans nest inside custom spans and their set
                // properties apply within them.
                if (customHighlighting != null)
                {
                    AssignCustomHighlighting(document, spanSegment, customHighlighting);
                }

                if (highlighter != null)
                {
                    AssignSyntaxHighlighting(spanSegment, highlighter.HighlightLine(line.LineNumber));
                }

                inlines.Add(spanSegment.ToInline());

                first = false;
            }
        }
    }

    /// <summary>
    /// A styled document range whose children are plain RichTextSegment pieces or nested
    /// RichSpanSegments, kept in document order and together covering the span's own range. It
    /// starts as a single text piece over the whole range.
    /// </summary>
    internal class RichSpanSegment : RichBaseSegment
    {
        private readonly List<ISegment> childs;

        public RichSpanSegment(TextDocument document, int offset, int length) : base(offset, length)
        {
            Document = document;
            childs = new List<ISegment>(1);
            childs.Add(new RichTextSegment(this, offset, length));
        }

        public TextDocument Document { get; }

        public Brush Foreground { get; set; }

        public Brush Background { get; set; }

        public FontWeight? FontWeight { get; set; }

        public FontStyle? FontStyle { get; set; }

        public IReadOnlyList<ISegment> Childs { get { return childs; } }

        /// <summary>
        /// Builds a markup-like string of the tree, with the set properties as attributes and the
        /// children in order.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder(30);
            sb.Append("<Span");

            if (Background != null)
            {
                sb.Append(" Background='" + Background + "'");
            }

            if (Foreground != null)
            {
                sb.Append(" Foreground='" + Foreground + "'");
            }

            if (FontWeight != null)
            {
                sb.Append(" FontWeight='" + FontWeight + "'");
            }

            if (FontStyle != null)
            {
                sb.Append(" FontStyle='" + FontStyle + "'");
            }

            sb.Append(">");
            foreach (var item in Childs)
            {
                sb.Append(item);
            }
            sb.Append("</Span>");

            return sb.ToString();
        }

        /// <summary>
        /// Properties left null are not set on the Span, so they inherit from the enclosing
        /// element. Text pieces are added through the string overload of Inlines.Add, which wraps
        /// them in Runs.
        /// </summary>
        public Inline ToInline()
        {
            var span = new Span();

            if (Foreground != null)
            {
                span.Foreground = Foreground;
            }

            if (Background != null)
            {
                span.Background = Background;
            }

            if (FontStyle != null)
            {
                span.FontStyle = FontStyle.Value;
            }

            if (FontWeight != null)
            {
                span.FontWeight = FontWeight.Value;
            }

            foreach (var segment in Childs)
            {
                var childSpan = segment as RichSpanSegment;
                if (childSpan != null)
                {
                    span.Inlines.Add(childSpan.ToInline());
                }

                var childSegment = segment as RichTextSegment;
                if (childSegment != null)
                {
                    span.Inlines.Add(childSegment.Text);
                }
            }

            return span;
        }

        /// <summary>
        /// Overlapping text pieces are split, and existing child spans receive the same call
        /// recursively. Example: a span 0..10 holding one text piece, given 3..6, ends with text
        /// 0..3, a new span 3..6 and text 6..10.
        /// </summary>
        public void InsertSpan(int startOffset, int endOffset, Brush background, Brush foreground, FontWeight? fontWeight, FontStyle? fontStyle)
        {
            if (IsDisjointTo(startOffset, endOffset))
            {
                return;
            }

            // The children are copied and the list cleared, so the list can be refilled in order
            // while the copy is iterated. Each child is re-added, either split or unchanged.
            var children = childs.ToArray();
            childs.Clear();

            foreach (var child in children)
            {
                var childSpan = child as RichSpanSegment;
                if (childSpan != null)
                {
                    childSpan.InsertSpan(startOffset, endOffset, background, foreground, fontWeight, fontStyle);
                    childs.Add(childSpan);
                }

                var childSegment = child as RichTextSegment;
                if (childSegment != null)
                {
                    if (!childSegment.IsDisjointTo(startOffset, endOffset))
                    {
                        childs.AddRange(SplitTextSegment(childSegment, startOffset, endOffset, background, foreground, fontWeight, fontStyle));
                    }
                    else
                    {
                        childs.Add(childSegment);
                    }
                }
            }
        }

        private IEnumerable<ISegment> SplitTextSegment(RichTextSegment textSegment, int styledStartOffset, int styledEndOffset, Brush background, Brush foreground, FontWeight? fontWeight, FontStyle? fontStyle)
        {
            // Yields up to three pieces: the text before the styled range, the overlap as a new
            // child span, and the text after. A non-positive length drops that piece. For example,
            // a piece 6..10 with range 5..8 yields span 6..8 and text 8..10.
            int length = styledStartOffset - textSegment.Offset;
            if (length > 0)
            {
                yield return new RichTextSegment(this, textSegment.Offset, length);
            }

            var offset = Math.Max(styledStartOffset, textSegment.Offset);
            length = Math.Min(styledEndOffset, textSegment.EndOffset) - offset;
            if (length > 0)
            {
                yield return CreateChildSpanSegment(offset, length, background, foreground, fontWeight, fontStyle);
            }

            length = textSegment.EndOffset - styledEndOffset;
            if (length > 0)
            {
                yield return new RichTextSegment(this, textSegment.EndOffset - length, length);
            }
        }

        /// <summary>
        /// The child span shares this span's Document, so its text piece reads from the same
        /// document.
        /// </summary>
        private RichSpanSegment CreateChildSpanSegment(int offset, int length, Brush background, Brush foreground, FontWeight? fontWeight, FontStyle? fontStyle)
        {
            var spanSegment = new RichSpanSegment(this.Document, offset, length);
            spanSegment.Background = background;
            spanSegment.Foreground = foreground;
            spanSegment.FontWeight = fontWeight;
            spanSegment.FontStyle = fontStyle;

            return spanSegment;
        }
    }
}
