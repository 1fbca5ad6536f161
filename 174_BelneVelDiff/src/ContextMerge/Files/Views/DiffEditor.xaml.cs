/*
 * Code-behind for a side-by-side diff view made of left and right scroll viewers, a left list of
 * DiffDescription rows that carries the selection, and a small overview display. Brush dependency
 * properties hold the colours that the left and right colour converters read from this editor. Any
 * scroll in either pane is copied to the other pane and reported to the overview as a fraction of
 * the content height. The overview raises jump requests, which either scroll to a fraction or move
 * the selection in the left list between difference rows.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BelneVel.Diff.ContextMerge.Files.Comparer;
using BelneVel.Diff.Views.Merge;

namespace BelneVel.Diff.ContextMerge.Files.Views
{
    /// <summary>
    /// Interaktionslogik für DiffEditor.xaml
    /// </summary>
    public partial class DiffEditor : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Red by default. It has no change callback, so only the colour converters consume it,
        /// reading it when they first build a brush for deleted lines.
        /// </summary>
        public static readonly DependencyProperty DeletedBrushProperty = DependencyProperty.Register("DeletedBrush",
            typeof(Brush), typeof(DiffEditor), new PropertyMetadata(Brushes.Red));

        /// <summary>
        /// DependencyProperty for DiffInfo.
        /// </summary>
        public static readonly DependencyProperty DiffInfoProperty = DependencyProperty.Register("DiffInfo",
          typeof(IDiffBuilderBase), typeof(DiffEditor));

        /// <summary>
        /// ChangedBrush and HeaderBrush share a callback; only a new ChangedBrush is pushed to the
        /// side display as its ChangedBrush.
        /// </summary>
        public static readonly DependencyProperty ChangedBrushProperty = DependencyProperty.Register("ChangedBrush",
            typeof(Brush), typeof(DiffEditor), new PropertyMetadata(Brushes.Orange, PropertyChangedCallback));

        /// <summary>
        /// Green by default. The colour converters use it for Inserted lines.
        /// </summary>
        public static readonly DependencyProperty AddedBrushProperty = DependencyProperty.Register("AddedBrush",
            typeof(Brush), typeof(DiffEditor), new PropertyMetadata(Brushes.Green));

        public static readonly DependencyProperty HeaderBrushProperty = DependencyProperty.Register("HeaderBrush",
            typeof(Brush), typeof(DiffEditor), new PropertyMetadata(Brushes.LightGray, PropertyChangedCallback));

        /// <summary>
        /// InitializeComponent creates the named elements (diffListLeft, scrollViewLeft,
        /// scrollViewRight, smallDiffDisplay) that every handler below relies on.
        /// </summary>
        public DiffEditor()
        {
            this.InitializeComponent();
        }

        public Brush AddedBrush
        {
            get { return (Brush)this.GetValue(AddedBrushProperty); }
            set { this.SetValue(AddedBrushProperty, value); }
        }
        public Brush ChangedBrush
        {
            get { return (Brush)this.GetValue(ChangedBrushProperty); }
            set { this.SetValue(ChangedBrushProperty, value); }
        }

        public Brush DeletedBrush
        {
            get { return (Brush)this.GetValue(DeletedBrushProperty); }
            set { this.SetValue(DeletedBrushProperty, value); }
        }

        public Brush HeaderBrush
        {
            get { return (Brush)this.GetValue(HeaderBrushProperty); }
            set { this.SetValue(HeaderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets Diff info to be rendered in text views
        /// </summary>
        public IDiffBuilderBase DiffInfo
        {
            get { return (IDiffBuilderBase)this.GetValue(DiffInfoProperty); }
            set { this.SetValue(DiffInfoProperty, value); }
        }

        /// <summary>
        /// Runs for both ChangedBrush and HeaderBrush; only ChangedBrush sets the side
        /// display's ChangedBrush.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl =  d as DiffEditor;
            if (ctrl == null || e.Property != ChangedBrushProperty)
            {
                return;
            }
            // WPF does not invoke the callback for the default orange. The small display keeps its
            // own brush until ChangedBrush is actually set to a different value.
            ctrl.smallDiffDisplay.ChangedBrush = (Brush)e.NewValue;
        }

        /// <summary>
        /// Scans the left list for the first row whose type is not Identical. It returns 0 both
        /// when the list is empty and when every row is identical, so callers cannot tell these
        /// cases from a difference at row 0.
        /// </summary>
        private int GetFirstDifferenceIndex()
        {
            for (int i = 0; i < this.diffListLeft.Items.Count; i++)
            {
                DiffDescription diffDescription = this.diffListLeft.Items[i] as DiffDescription;
                if (diffDescription != null && diffDescription.DiffType != TextLineDiffType.Identical)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Moves both panes by the wheel delta and marks the event handled, so the list's own wheel
        /// scrolling does not also run. A positive delta, for example 120, lowers both offsets by
        /// 120 and scrolls up.
        /// </summary>
        private void ListBox_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            scrollViewRight.ScrollToVerticalOffset(scrollViewRight.VerticalOffset - e.Delta);
            scrollViewLeft.ScrollToVerticalOffset(scrollViewLeft.VerticalOffset - e.Delta);

            e.Handled = true;
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var changedSv = sender as ScrollViewer;
            // Because && binds tighter than ||, this exits when the sender is null or when it is
            // neither of the two panes.
            if (changedSv == null || !ReferenceEquals(changedSv, scrollViewLeft) && !ReferenceEquals(changedSv, scrollViewRight))
            {
                return;
            }

            // The pane that did not raise the event is made to follow. Its own ScrollChanged then
            // copies back offsets that already match.
            var follower = ReferenceEquals(changedSv, scrollViewLeft) ? scrollViewRight : scrollViewLeft;

            follower.ScrollToHorizontalOffset(changedSv.HorizontalOffset);
            follower.ScrollToVerticalOffset(changedSv.VerticalOffset);
            // Reported as a fraction of the content height. Example: an offset of 500 in an extent
            // of 2000 gives 0.25.
            smallDiffDisplay.VerticalOffset = scrollViewRight.VerticalOffset/scrollViewLeft.ExtentHeight;
        }

        private void OnSmallDisplayJumpTo(object sender, JumpToInfo e)
        {
            switch (e.Type)
            {
                case JumpToInfo.JumpType.SetPosition:
                    // JumpPosition is a fraction of the extent, the inverse of the value sent in
                    // OnScrollChanged. Example: 0.25 with an extent of 2000 scrolls the right pane
                    // to 500, and the left pane then follows through OnScrollChanged.
                    scrollViewRight.ScrollToVerticalOffset(scrollViewRight.ExtentHeight * e.JumpPosition);
                    break;
                case JumpToInfo.JumpType.First:
                case JumpToInfo.JumpType.Last:
                case JumpToInfo.JumpType.Next:
                case JumpToInfo.JumpType.Previous:
                    SelectListIndex(e.Type);
                    break;
            }
        }

        /// <summary>
        /// Advances the selection to the next difference and wraps to the start after the last row.
        /// With no selection it starts from row 0. If the next row is a difference it is selected.
        /// Otherwise the row after that is tried, clamped to the last row, and if that row is
        /// identical the first difference in the list is used.
        /// </summary>
        private void RollDifferencesSelection()
        {
            if (this.diffListLeft.Items.Count == 0)
            {
                return;
            }
            int index = this.diffListLeft.SelectedIndex;
            if (index == -1)
            {
                this.diffListLeft.SelectedIndex = 0;
                index = 0;
            }
            // Wrap-around. From the last row the search restarts as if row 0 were selected, so row
            // 1 is examined next.
            if (index == this.diffListLeft.Items.Count - 1)
            {
                index = 0;
            }
            if (index + 1 >= this.diffListLeft.Items.Count)
            {
                return;
            }
            DiffDescription diffDescription = this.diffListLeft.Items[index + 1] as DiffDescription;
            if (diffDescription != null && diffDescription.DiffType != TextLineDiffType.Identical)
            {
                index++;
            }
            else
            {
                // Example: with 5 rows and row 2 selected, if row 3 is identical, row 4 is
                // checked. If row 4 is also identical, the selection falls back to
                // GetFirstDifferenceIndex.
                index = Math.Min(index + 2, this.diffListLeft.Items.Count - 1);
                diffDescription = (this.diffListLeft.Items[index] as DiffDescription);
                if (diffDescription != null && diffDescription.DiffType == TextLineDiffType.Identical)
                {
                    index = this.GetFirstDifferenceIndex();
                }
            }
            if (index < this.diffListLeft.Items.Count)
            {
                this.diffListLeft.SelectedIndex = index;
                this.diffListLeft.ScrollIntoView(this.diffListLeft.Items[index]);
            }
        }

        /// <summary>
        /// Moves the left list's selection for the overview's First, Last, Next and Previous
        /// requests, looking at most two rows away. Any previous selection of -1 is first replaced
        /// by row 0. The chosen row is then selected and scrolled into view. An empty list is left
        /// untouched.
        /// </summary>
        private void SelectListIndex(JumpToInfo.JumpType jumpType)
        {
            if (this.diffListLeft.Items.Count == 0)
            {
                return;
            }
            int index = this.diffListLeft.SelectedIndex;
            if (index == -1)
            {
                this.diffListLeft.SelectedIndex = 0;
                index = 0;
            }
            switch (jumpType)
            {
                case JumpToInfo.JumpType.First:
                    {
                        DiffDescription diffDescription = this.diffListLeft.Items[0] as DiffDescription;
                        if (diffDescription != null && diffDescription.DiffType != TextLineDiffType.Identical)
                        {
                            index = 0;
                        }
                        else
                        {
                            // The first row is identical, so row 1 is used. If the list has only
                            // one row, row 0 is used.
                            index = Math.Min(1, this.diffListLeft.Items.Count - 1);
                        }
                        break;
                    }
                case JumpToInfo.JumpType.Last:
                    {
                        DiffDescription lastDescription = this.diffListLeft.Items[this.diffListLeft.Items.Count - 1] as DiffDescription;
                        if (lastDescription != null && lastDescription.DiffType != TextLineDiffType.Identical)
                        {
                            index = this.diffListLeft.Items.Count - 1;
                        }
                        else
                        {
                            // The last row is identical, so the second-to-last row is used. If the
                            // list has only one row, row 0 is used.
                            index = Math.Max(this.diffListLeft.Items.Count - 2, 0);
                        }
                        break;
                    }
                case JumpToInfo.JumpType.Next:
                    {
                        // On the last row, Next leaves the index where it is.
                        if (index != this.diffListLeft.Items.Count - 1)
                        {
                            DiffDescription nextDescription = this.diffListLeft.Items[index + 1] as DiffDescription;
                            if (nextDescription != null && nextDescription.DiffType != TextLineDiffType.Identical)
                            {
                                index++;
                            }
                            else
                            {
                                // Example: rows I, D, I, D with row 1 selected. Row 2 is
                                // identical, so the index becomes min(3, 3) = 3, which is a
                                // difference and stays selected.
                                index = Math.Min(index + 2, this.diffListLeft.Items.Count - 1);
                                nextDescription = (this.diffListLeft.Items[index] as DiffDescription);
                                if (nextDescription != null && nextDescription.DiffType == TextLineDiffType.Identical)
                                {
                                    // If the row two steps ahead is also identical, the index
                                    // steps back one, to the skipped row.
                                    index = Math.Max(0, index - 1);
                                }
                            }
                        }
                        break;
                    }
                case JumpToInfo.JumpType.Previous:
                    {
                        // On row 0, Previous leaves the index where it is.
                        if (index != 0)
                        {
                            DiffDescription previousDescription = this.diffListLeft.Items[index - 1] as DiffDescription;
                            if (previousDescription != null && previousDescription.DiffType != TextLineDiffType.Identical)
                            {
                                index--;
                                previousDescription = (this.diffListLeft.Items[index] as DiffDescription);
                                if (previousDescription != null && previousDescription.DiffType == TextLineDiffType.Identical)
                                {
                                    index = Math.Min(index + 1, this.diffListLeft.Items.Count - 1);
                                }
                            }
                            else
                            {
                                // Skips the identical row just above and lands two rows up,
                                // clamped at 0, without checking that row's type.
                                index = Math.Max(index - 2, 0);
                            }
                        }
                        break;
                    }
            }
            this.diffListLeft.SelectedIndex = index;
            this.diffListLeft.ScrollIntoView(this.diffListLeft.Items[index]);
        }

        /// <summary>
        /// Takes a template's root element as sender and stretches the ContentPresenter that hosts
        /// it, so the content fills the row's width. It does nothing if the sender is not a
        /// FrameworkElement or its visual parent is not a ContentPresenter.
        /// </summary>
        private void StretchDataTemplate(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element == null)
            {
                return;
            }
            var presenter = VisualTreeHelper.GetParent(element) as ContentPresenter;
            if (presenter == null)
            {
                return;
            }
            presenter.HorizontalAlignment = HorizontalAlignment.Stretch;
        }
    }
}
