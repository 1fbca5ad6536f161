/*
 * Acts as a text editor for one side of a merge view, where Mode picks whether each merge element
 * is read through its Source or its Destination node. Update turns merge elements into colored
 * segments for the background renderer and, while doing so, rebuilds MergeElements. When the caret
 * moves, those elements are searched, inner elements first, for a node span that contains the
 * caret, and the match is published through the shared selection service for the SelectionRenderer
 * to draw. Files come from LoadFile or a single-file drop and are saved back to FileName through
 * the Save command.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Rendering;
using JetBrains.Annotations;
using BelneVel.Editors.Merge;

namespace BelneVel.Editors.Controls
{
    public class MergeEditor : TextEditor
    {
        /// <summary>
        /// Path used both for saving and for choosing the highlighting definition by its extension;
        /// it defaults to empty.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.Register("FileName", typeof (string), typeof (MergeEditor),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to true. Changes go through OnUseHighlightingChanged, which either clears the
        /// highlighting or reapplies it.
        /// </summary>
        public static readonly DependencyProperty HighlightingEnabledProperty =
            DependencyProperty.Register("HighlightingEnabled", typeof (bool), typeof (MergeEditor),
                new PropertyMetadata(true, OnUseHighlightingChanged));

        /// <summary>
        /// Holds the colored change segments drawn behind the text; Update replaces them.
        /// </summary>
        private readonly ColoredSegmentsRenderer renderer = new ColoredSegmentsRenderer();

        /// <summary>
        /// Cached only after a lookup finds the service; see SharedSelection.
        /// </summary>
        private ISharedSelection sharedSelection;

        public MergeEditor()
        {
            TextArea.SelectionCornerRadius = 1;
            TextArea.TextView.BackgroundRenderers.Add(renderer);
            // The selection renderer needs this editor so it can map the shared element to this
            // side's node.
            TextArea.TextView.BackgroundRenderers.Add(new SelectionRenderer(this));
            TextArea.Caret.PositionChanged += OnCaretPositionChanged;

            MergeElements = new List<IMergeElement>();

            CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, ExecuteSave, CanExecuteSave));
            CommandBindings.Add(new CommandBinding(MergeCommands.LoadFile, MergeCommands.ExecuteLoadFile));
        }

        public string FileName
        {
            get { return (string) GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        public bool HighlightingEnabled
        {
            get { return (bool) GetValue(HighlightingEnabledProperty); }
            set { SetValue(HighlightingEnabledProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must provide a PART_ScrollViewer, otherwise setting its DataContext
            // fails.
            var scrollViewer = (ScrollViewer) Template.FindName("PART_ScrollViewer", this);
            scrollViewer.DataContext = this;
        }

        /// <summary>
        /// Rebuilt by each Update. It holds every visited element that has a node on this side, in
        /// the order ComputeSegment visits them, with parents before their inner elements.
        /// </summary>
        public IList<IMergeElement> MergeElements { get; set; }

        public EditorMode Mode { get; set; }

        /// <summary>
        /// Looked up lazily from the text view services. A null result is not cached, so later
        /// accesses try the lookup again.
        /// </summary>
        protected ISharedSelection SharedSelection
        {
            get
            {
                return sharedSelection ??
                       (sharedSelection = TextArea.TextView.Services.GetService(typeof (ISharedSelection)) as
                           ISharedSelection);
            }
        }

        /// <summary>
        /// Any mode other than Destination reads the Source node. Callers treat a null result as
        /// the element having no node on this side.
        /// </summary>
        public IMergeNode GetNode(IMergeElement mergeElement)
        {
            return Mode != EditorMode.Destination ? mergeElement.Source : mergeElement.Destination;
        }

        /// <summary>
        /// FileName is set even when the file does not exist, so highlighting and Save follow the
        /// new path; text is loaded only from an existing file.
        /// </summary>
        public void LoadFile(string fileName)
        {
            FileName = fileName;

            if (File.Exists(fileName))
            {
                Load(fileName);
            }
            if (HighlightingEnabled)
            {
                SetHighlighting();
            }
        }

        public void Update(IEnumerable<IMergeElement> elements)
        {
            // ToList forces the lazy ComputeSegments to run in full, so MergeElements is rebuilt
            // before the renderer receives the segments.
            var segments = ComputeSegments(elements).ToList();
            renderer.UpdateSegments(segments);
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            var data = e.Data.GetData(DataFormats.FileDrop) as string[];

            // Only a single existing file is accepted; FileName is updated, so Save writes to the
            // dropped file's path.
            if (data != null && data.Length == 1 && File.Exists(data[0]))
            {
                LoadFile(data[0]);
            }
        }

        /// <summary>
        /// Changed inner elements add 0.5 to the opacity and all others add 0.10. For example, an
        /// inner Added segment in Source mode draws at 0.20 + 0.10 = 0.30.
        /// </summary>
        private static double ComputeOpacityOffset(IMergeElement innerElement)
        {
            if (innerElement.Type == ElementType.Changed)
            {
                return 0.5;
            }

            return 0.10;
        }

        /// <summary>
        /// Turning highlighting off clears the definition, and turning it on reapplies one chosen
        /// from the current FileName.
        /// </summary>
        private static void OnUseHighlightingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = d as MergeEditor;
            if (editor == null)
            {
                return;
            }

            if (!(bool) e.NewValue)
            {
                editor.SyntaxHighlighting = null;
            }
            else
            {
                editor.SetHighlighting();
            }
        }

        private void SetHighlighting()
        {
            var extension = Path.GetExtension(FileName);

            // Without an extension the existing definition is left unchanged.
            if (!string.IsNullOrEmpty(extension))
            {
                SyntaxHighlighting = HighlightingManager.Instance.GetDefinitionByExtension(extension);
            }
        }

        private void CanExecuteSave(object sender, CanExecuteRoutedEventArgs e)
        {
            // Save is offered only for a modified document whose FileName points at an existing
            // file.
            e.CanExecute = IsModified && File.Exists(FileName);
        }

        /// <summary>
        /// Builds one colored segment for an element and, when a segment results and the element
        /// has inner elements, builds nested segments for them recursively. Changed is colored
        /// light blue at 0.40 in either mode. Deleted shows only in Destination mode, in red, and
        /// Added only in Source mode, in green, both at 0.20. Every other case returns null.
        /// Top-level calls pass fullLine true and no offset, while inner calls pass false and the
        /// offset from ComputeOpacityOffset.
        /// </summary>
        private ColoredSegment ComputeSegment([NotNull] IMergeElement mergeElement, bool fullLine,
            double opacityOffset = 0)
        {
            if (mergeElement == null)
            {
                throw new System.ArgumentNullException("mergeElement");
            }

            ColoredSegment currentSegment = null;
            var node = GetNode(mergeElement);
            if (node != null)
            {
                // Recorded before the type checks run, so an element that has a node but gets no
                // segment, such as Added in Destination mode, is still found by caret tracking.
                MergeElements.Add(mergeElement);
            }

            if (mergeElement.Type == ElementType.Changed)
            {
                currentSegment = CreateColoredSegment(node, Colors.LightSkyBlue, 0.40 + opacityOffset);
                currentSegment.Change = "C";
            }

            if (mergeElement.Type == ElementType.Deleted && node != null && Mode == EditorMode.Destination)
            {
                currentSegment = CreateColoredSegment(node, Colors.Red, 0.20 + opacityOffset);
                currentSegment.Change = "D";
            }

            if (mergeElement.Type == ElementType.Added && node != null && Mode == EditorMode.Source)
            {
                currentSegment = CreateColoredSegment(node, Colors.Green, 0.20 + opacityOffset);
                currentSegment.Change = "A";
            }

            // Inner elements are visited only when the parent produced a segment, and an inner
            // element that yields no segment is dropped.
            if (currentSegment != null && mergeElement.InnerElements != null && mergeElement.InnerElements.Any())
            {
                currentSegment.InnerSegments = new List<ColoredSegment>(mergeElement.InnerElements.Count);
                foreach (var innerElement in mergeElement.InnerElements)
                {
                    var segment = ComputeSegment(innerElement, false, ComputeOpacityOffset(innerElement));
                    if (segment != null)
                    {
                        currentSegment.InnerSegments.Add(segment);
                    }
                }
            }

            if (currentSegment != null)
            {
                currentSegment.FullLine = fullLine;
            }

            return currentSegment;
        }

        private IEnumerable<ColoredSegment> ComputeSegments(IEnumerable<IMergeElement> elements)
        {
            // Cleared when enumeration starts, because ComputeSegment refills the list as it walks
            // the elements.
            MergeElements.Clear();
            foreach (var mergeElement in elements)
            {
                var segment = ComputeSegment(mergeElement, true);
                if (segment != null)
                {
                    yield return segment;
                }
            }
        }

        private ColoredSegment CreateColoredSegment(IMergeNode node, Color color, double backgroundOpacity)
        {
            var pen = new SolidColorBrush(color);
            // Freezing makes the brush immutable, which lets WPF share it without change tracking.
            pen.Freeze();

            // The offset comes from the node's line and column, so both must lie inside the
            // current document.
            return new ColoredSegment
            {
                SegmentBackground = new SolidColorBrush(color) {Opacity = backgroundOpacity},
                SegmentPen = new Pen(pen, 2),
                StartOffset = Document.GetOffset(node.Line, node.Column),
                Length = node.Length
            };
        }

        private void ExecuteSave(object sender, ExecutedRoutedEventArgs e)
        {
            Save(FileName);
        }

        /// <summary>
        /// Flattens elements depth-first, yielding each element's inner elements before the element
        /// itself. Added elements are skipped in Destination mode and Deleted ones in Source mode,
        /// together with all of their inner elements.
        /// </summary>
        private IEnumerable<IMergeElement> GetElements(IEnumerable<IMergeElement> elements)
        {
            foreach (var element in elements)
            {
                if (Mode == EditorMode.Destination && element.Type == ElementType.Added)
                {
                    continue;
                }
                if (Mode == EditorMode.Source && element.Type == ElementType.Deleted)
                {
                    continue;
                }

                if (element.InnerElements != null && element.InnerElements.Any())
                {
                    foreach (var innerElement in GetElements(element.InnerElements))
                    {
                        yield return innerElement;
                    }
                }
                yield return element;
            }
        }

        private void OnCaretPositionChanged(object sender, System.EventArgs e)
        {
            var selection = SharedSelection;
            if (selection == null)
            {
                return;
            }

            UpdateSelection(selection);
        }

        /// <summary>
        /// Rejects any node whose line falls outside 1..LineCount or whose column exceeds the line
        /// length, returning -1 in that case. On a 10-character line, column 11 passes and column
        /// 12 fails.
        /// </summary>
        private bool TryGetOffset(IMergeNode node, out int startOffset)
        {
            if (Document.LineCount < node.Line)
            {
                startOffset = -1;
                return false;
            }

            if (node.Line <= 0)
            {
                startOffset = -1;
                return false;
            }

            if (Document.GetLineByNumber(node.Line).Length < node.Column)
            {
                startOffset = -1;
                return false;
            }

            startOffset = Document.GetOffset(node.Line, node.Column);
            return true;
        }

        /// <summary>
        /// Clearing first means a caret that lies outside every node leaves nothing selected. Both
        /// span ends count, so a caret just after a node's last character still matches. The first
        /// match wins, which makes inner elements win over their parent.
        /// </summary>
        private void UpdateSelection(ISharedSelection selection)
        {
            selection.SelectedElement = null;

            var nodes = GetElements(MergeElements).Select(GetNode).Where(x => x != null);
            foreach (var node in nodes)
            {
                int startOffset;
                if (!TryGetOffset(node, out startOffset))
                {
                    continue;
                }
                var endOffset = startOffset + node.Length;

                if (startOffset <= CaretOffset && endOffset >= CaretOffset)
                {
                    selection.SelectedElement = node.Element;
                    return;
                }
            }
        }
    }
}
