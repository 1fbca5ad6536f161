/*
 * Draws a compact overview of a diff and turns clicks and navigation buttons into JumpTo events
 * for a host to handle. Each render reads a DiffBuilder from DataContext and paints every
 * difference as a horizontal band scaled to the control's height: red for changes, white for
 * AddLines entries. A click reports its fraction of the height as an absolute jump, and the first,
 * last, up and down buttons report step jumps. When DataContext is a FileDiffBuilder, its
 * OptionsChanged event triggers a redraw.
 */
using BelneVel.Diff.ContextMerge.Files.Comparer;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BelneVel.ProjectMerge.UI
{
    /// <summary>
    /// Interaction logic for SmallDiffDisplay.xaml
    /// </summary>
    public partial class SmallDiffDisplay : UserControl
    {
        public double VerticalOffset { get; set; }

        public event EventHandler<JumpToInfo> JumpTo;
        /// <summary>
        /// Pixels per diff line, recomputed on every render.
        /// </summary>
        private double ratio;
        private static readonly Pen emptyPen = new Pen(Brushes.White, 0);
        private readonly ObservableCollection<DiffDescription> posToDiff = new ObservableCollection<DiffDescription>();

        public SmallDiffDisplay()
        {
            InitializeComponent();
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (JumpTo == null)
            {
                return;
            }

            // Example: a click 30 pixels down a diffBrowse that is 120 pixels high reports 0.25.
            FireJumpToEvent(JumpToInfo.JumpType.Absoulte, e.GetPosition(diffBrowse).Y / diffBrowse.ActualHeight);
        }


        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            DiffBuilder model = this.DataContext as DiffBuilder;
            if (model == null)
            {
                return;
            }



            ratio = diffBrowse.ActualHeight / Math.Max(model.TotalLines, 1);
            foreach (DiffDescription desc in model.Differences)
            {

                // Each band is as tall as the longer of its new and original line lists.
                var rect = new Rect(0, desc.StartIndex * ratio, diffBrowse.ActualWidth, Math.Max(desc.NewLines.Count, desc.OriginalLines.Count) * ratio);
                if (desc.DiffType == DiffDescription.DiffTypeEnum.AddLines)
                {
                    drawingContext.DrawRectangle(Brushes.White, emptyPen, rect);
                }
                else
                {
                    drawingContext.DrawRectangle(Brushes.Red, emptyPen, rect);
                    posToDiff.Add(desc);
                }

            }
        }



        /// <summary>
        /// Detaches from the old FileDiffBuilder before handling the new one, and removes the
        /// handler before adding it so it is never registered twice on the same builder.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null && e.OldValue is FileDiffBuilder)
            {
                (e.OldValue as FileDiffBuilder).OptionsChanged -= OptionChanged;
            }

            var builder = this.DataContext as FileDiffBuilder;
            if (builder != null)
            {
                builder.OptionsChanged -= OptionChanged;
                builder.OptionsChanged += OptionChanged;
            }

            // Redraws for any new DataContext, including one that is not a FileDiffBuilder.
            InvalidateVisual();
        }

        private void OptionChanged(object sender, EventArgs e)
        {
            InvalidateVisual();
        }

        void FireJumpToEvent(JumpToInfo.JumpType type, double position)
        {
            if (JumpTo != null)
            {
                JumpTo(this, new JumpToInfo()
                {
                    Type = type,
                    JumpPosition = position
                });
            }
        }

        void OnGoToDiffClick(object sender, RoutedEventArgs e)
        {
            // An event raised by an element other than the four named buttons falls back to Next.
            JumpToInfo.JumpType jumpType = JumpToInfo.JumpType.Next;
            if (e.OriginalSource == last)
            {
                jumpType = JumpToInfo.JumpType.Last;
            }
            else if (e.OriginalSource == first)
            {
                jumpType = JumpToInfo.JumpType.First;
            }
            else if (e.OriginalSource == up)
            {
                jumpType = JumpToInfo.JumpType.Previous;
            }
            else if (e.OriginalSource == down)
            {
                jumpType = JumpToInfo.JumpType.Next;
            }
            // The position is passed as 0 because step jumps do not read it.
            FireJumpToEvent(jumpType, 0);
        }
    }

    public class JumpToInfo : EventArgs
    {
        public enum JumpType
        {
            Absoulte,
            First,
            Last,
            Next,
            Previous
        }
        public JumpType Type { get; set; }

        public double JumpPosition { get; set; }
    }
}
