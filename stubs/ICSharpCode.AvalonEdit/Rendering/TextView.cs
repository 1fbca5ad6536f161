// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering
{
    /// <summary>
    /// Shows the document. The stand-in lays out one visual line per document line at a fixed line height and
    /// draws nothing; renderers, generators, transformers and services are held for the editors' own code.
    /// </summary>
    public partial class TextView : FrameworkElement, IServiceProvider
    {
        public static readonly RoutedEvent MouseHoverEvent = EventManager.RegisterRoutedEvent("MouseHover", RoutingStrategy.Bubble, typeof(MouseEventHandler), typeof(TextView));

        public static readonly RoutedEvent MouseHoverStoppedEvent = EventManager.RegisterRoutedEvent("MouseHoverStopped", RoutingStrategy.Bubble, typeof(MouseEventHandler), typeof(TextView));

        private readonly List<CollapsedLineSection> collapsedSections = new List<CollapsedLineSection>();
        private TextDocument document;

        public TextView()
        {
            this.Services.AddService(typeof(TextView), this);
            this.ElementGenerators = new ObservableCollection<VisualLineElementGenerator>();
            this.LineTransformers = new ObservableCollection<IVisualLineTransformer>();
            this.BackgroundRenderers = new ObservableCollection<IBackgroundRenderer>();
            this.ElementGenerators.CollectionChanged += (sender, e) => this.Connect(e.OldItems, e.NewItems);
            this.LineTransformers.CollectionChanged += (sender, e) => this.Connect(e.OldItems, e.NewItems);
            this.BackgroundRenderers.CollectionChanged += (sender, e) => this.Connect(e.OldItems, e.NewItems);
        }

        public event EventHandler DocumentChanged;

        public event EventHandler VisualLinesChanged;

        public event EventHandler ScrollOffsetChanged;

        /// <summary>
        /// The stub never raises this event or MouseHoverStopped; AvalonEdit raises them when the
        /// mouse rests over the view and when it moves on.
        /// </summary>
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

        public TextDocument Document
        {
            get => this.document;
            set
            {
                if (this.document == value)
                    return;
                this.document = value;
                this.collapsedSections.Clear();
                this.DocumentChanged?.Invoke(this, EventArgs.Empty);
                this.Redraw();
            }
        }

        public TextEditorOptions Options { get; set; } = new TextEditorOptions();

        public ServiceContainer Services { get; } = new ServiceContainer();

        public ObservableCollection<VisualLineElementGenerator> ElementGenerators { get; }

        public ObservableCollection<IVisualLineTransformer> LineTransformers { get; }

        public ObservableCollection<IBackgroundRenderer> BackgroundRenderers { get; }

        /// <summary>
        /// A fixed value here, as is WideSpaceWidth; AvalonEdit derives both from the view's font.
        /// </summary>
        public double DefaultLineHeight => 15;

        public double WideSpaceWidth => 7;

        /// <summary>
        /// Always zero in this stub, since nothing sets it; AvalonEdit updates it when the view
        /// scrolls.
        /// </summary>
        public Vector ScrollOffset { get; private set; }

        public double VerticalOffset => this.ScrollOffset.Y;

        public double HorizontalOffset => this.ScrollOffset.X;

        public double DocumentHeight => (this.document?.LineCount ?? 0) * this.DefaultLineHeight;

        /// <summary>True once the visual lines were built for the current document state.</summary>
        public bool VisualLinesValid => this.document != null;

        /// <summary>The visual lines of the document (the stand-in builds one for each visible document line).</summary>
        public ReadOnlyCollection<VisualLine> VisualLines
        {
            // Builds new lines for every uncollapsed document line on each call; AvalonEdit
            // returns only the lines of the last layout and throws when they are not valid.
            get
            {
                var lines = new List<VisualLine>();
                if (this.document != null)
                {
                    foreach (DocumentLine line in this.document.Lines)
                    {
                        if (!this.IsCollapsed(line.LineNumber))
                            lines.Add(new VisualLine(this, line));
                    }
                }
                return lines.AsReadOnly();
            }
        }

        public object GetService(Type serviceType) => this.Services.GetService(serviceType);

        /// <summary>
        /// Raises VisualLinesChanged at once, and the other overloads ignore their arguments;
        /// AvalonEdit marks the lines invalid and rebuilds them later.
        /// </summary>
        public void Redraw()
        {
            this.VisualLinesChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Redraw(ISegment segment)
        {
            this.Redraw();
        }

        public void Redraw(int offset, int length)
        {
            this.Redraw();
        }

        public void Redraw(VisualLine visualLine, DispatcherPriority redrawPriority = DispatcherPriority.Normal)
        {
            this.Redraw();
        }

        /// <summary>
        /// Does nothing here, as does EnsureVisualLines; in AvalonEdit the latter builds the visual
        /// lines.
        /// </summary>
        public void InvalidateLayer(KnownLayer knownLayer)
        {
        }

        public void EnsureVisualLines()
        {
        }

        /// <summary>
        /// A new line on each call; AvalonEdit gives back the line it already built when there is
        /// one.
        /// </summary>
        public VisualLine GetOrConstructVisualLine(DocumentLine documentLine)
        {
            if (documentLine == null)
                throw new ArgumentNullException(nameof(documentLine));
            return new VisualLine(this, documentLine);
        }

        /// <summary>
        /// Clamps to the first or last line; AvalonEdit gives null for a position outside the lines
        /// shown.
        /// </summary>
        public VisualLine GetVisualLineFromVisualTop(double visualTop)
        {
            if (this.document == null)
                return null;
            int line = (int)(visualTop / this.DefaultLineHeight) + 1;
            return new VisualLine(this, this.document.GetLineByNumber(Math.Max(1, Math.Min(line, this.document.LineCount))));
        }

        /// <summary>Hides the lines from start to end (both included) until the section is uncollapsed.</summary>
        public CollapsedLineSection CollapseLines(DocumentLine start, DocumentLine end)
        {
            var section = new CollapsedLineSection(this, start, end);
            this.collapsedSections.Add(section);
            this.Redraw();
            return section;
        }

        /// <summary>The document position at a point (lines are DefaultLineHeight high, characters WideSpaceWidth wide).</summary>
        public TextViewPosition? GetPosition(Point visualPosition)
        {
            if (this.document == null)
                return null;
            int line = (int)(visualPosition.Y / this.DefaultLineHeight) + 1;
            if (line < 1 || line > this.document.LineCount)
                return null;
            int column = (int)(visualPosition.X / this.WideSpaceWidth) + 1;
            DocumentLine documentLine = this.document.GetLineByNumber(line);
            return new TextViewPosition(line, Math.Min(column, documentLine.Length + 1), column - 1);
        }

        internal void Uncollapse(CollapsedLineSection section)
        {
            this.collapsedSections.Remove(section);
            this.Redraw();
        }

        private bool IsCollapsed(int lineNumber) =>
            this.collapsedSections.Any(s => s.Start != null && s.End != null && s.Start.LineNumber < lineNumber && lineNumber <= s.End.LineNumber);

        private void Connect(System.Collections.IList oldItems, System.Collections.IList newItems)
        {
            if (oldItems != null)
            {
                foreach (ITextViewConnect item in oldItems.OfType<ITextViewConnect>())
                    item.RemoveFromTextView(this);
            }
            if (newItems != null)
            {
                foreach (ITextViewConnect item in newItems.OfType<ITextViewConnect>())
                    item.AddToTextView(this);
            }
        }

        /// <summary>
        /// The position of the text position in the document's coordinates: lines are
        /// <see cref="DefaultLineHeight"/> high, columns <see cref="WideSpaceWidth"/> wide.
        /// </summary>
        public Point GetVisualPosition(TextViewPosition position, VisualYPosition yPositionMode)
        {
            double lineTop = (position.Line - 1) * this.DefaultLineHeight;
            double y;
            switch (yPositionMode)
            {
                case VisualYPosition.LineBottom:
                case VisualYPosition.TextBottom:
                    y = lineTop + this.DefaultLineHeight;
                    break;
                case VisualYPosition.LineMiddle:
                case VisualYPosition.TextMiddle:
                    y = lineTop + (this.DefaultLineHeight / 2);
                    break;
                case VisualYPosition.Baseline:
                    y = lineTop + (this.DefaultLineHeight * 0.8);
                    break;
                default:
                    y = lineTop;
                    break;
            }

            int column = position.VisualColumn > 0 ? position.VisualColumn : position.Column - 1;
            return new Point(System.Math.Max(0, column) * this.WideSpaceWidth, y);
        }
    }

    /// <summary>The layers of the text view.</summary>
    public enum KnownLayer
    {
        Background,
        Selection,
        Text,
        Caret
    }

    /// <summary>The vertical position in a visual line.</summary>
    public enum VisualYPosition
    {
        LineTop,
        TextTop,
        LineBottom,
        TextBottom,
        LineMiddle,
        TextMiddle,
        Baseline
    }

    /// <summary>Draws behind the text of a text view.</summary>
    public interface IBackgroundRenderer
    {
        KnownLayer Layer { get; }

        void Draw(TextView textView, DrawingContext drawingContext);
    }

    /// <summary>Told when it is added to or removed from a text view.</summary>
    public interface ITextViewConnect
    {
        void AddToTextView(TextView textView);

        void RemoveFromTextView(TextView textView);
    }

    /// <summary>Lines hidden by <see cref="TextView.CollapseLines"/>.</summary>
    public sealed class CollapsedLineSection
    {
        private readonly TextView textView;

        internal CollapsedLineSection(TextView textView, DocumentLine start, DocumentLine end)
        {
            this.textView = textView;
            this.Start = start;
            this.End = end;
        }

        public DocumentLine Start { get; private set; }

        public DocumentLine End { get; private set; }

        public bool IsCollapsed => this.Start != null;

        public void Uncollapse()
        {
            if (this.Start == null)
                return;
            this.textView.Uncollapse(this);
            this.Start = null;
            this.End = null;
        }
    }
}
