/*
 * Keeps a left and a right diff pane scrolled together and lets a small overview control drive
 * navigation. Scrolling either scroll viewer copies its offsets onto the other pane and passes a
 * relative position to smallDiffDisplay. The overview's JumpTo events either scroll to a fraction
 * of the content or move the selection in diffListLeft. Entries whose DiffType is AddLines count
 * as non-diff lines in this navigation, and every other type counts as a difference.
 */
using BelneVel.Diff.ContextMerge.Files.Comparer;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelneVel.ProjectMerge.UI
{
    /// <summary>
    /// Interaction logic for DiffEditor.xaml
    /// </summary>
    public partial class DiffEditor : UserControl, INotifyPropertyChanged
    {
        public DiffEditor()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Ignores senders other than the two panes and copies both offsets from the pane that
        /// scrolled onto the other one.
        /// </summary>
        void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var srcScrollViewer = sender as ScrollViewer;
            if (srcScrollViewer == null || (srcScrollViewer != scrollViewLeft && srcScrollViewer != scrollViewRight))
            {
                return;
            }

            var dstScrollViewer = srcScrollViewer == scrollViewLeft ? scrollViewRight : scrollViewLeft;

            dstScrollViewer.ScrollToHorizontalOffset(srcScrollViewer.HorizontalOffset);
            dstScrollViewer.ScrollToVerticalOffset(srcScrollViewer.VerticalOffset);

            // Gives the overview a fraction of the content height, e.g. a vertical offset of 250
            // over an extent height of 1000 gives 0.25.
            smallDiffDisplay.VerticalOffset = scrollViewRight.VerticalOffset / scrollViewLeft.ExtentHeight;
        }

        /// <summary>
        /// An Absoulte jump scrolls the right pane to the given fraction of its extent, e.g. 0.5 of
        /// 2000 scrolls to 1000. The four step types move the list selection instead.
        /// </summary>
        void OnSmallDisplayJumpTo(object sender, JumpToInfo e)
        {
            switch (e.Type)
            {
                case JumpToInfo.JumpType.Absoulte:
                    scrollViewRight.ScrollToVerticalOffset(scrollViewRight.ExtentHeight * e.JumpPosition);
                    break;
                case JumpToInfo.JumpType.First:
                case JumpToInfo.JumpType.Last:
                case JumpToInfo.JumpType.Next:
                case JumpToInfo.JumpType.Previous:
                    SelectListIndex(e.Type);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Moves the selection in diffListLeft by one navigation step and scrolls the result into
        /// view. A step often moves by two so that it goes from one diff entry to the next and
        /// passes over the non-diff entry between them. An empty list changes nothing.
        /// </summary>
        void SelectListIndex(JumpToInfo.JumpType jumpType)
        {
            if (diffListLeft.Items.Count == 0)
            {// no diffs
                return;
            }
            int selectedIndex = diffListLeft.SelectedIndex;
            // With no selection, index 0 is selected first and the step is taken from there.
            if (selectedIndex == -1)
            {
                diffListLeft.SelectedIndex = 0;
                selectedIndex = 0;
            }

            switch (jumpType)
            {
                case JumpToInfo.JumpType.First:
                    DiffDescription diffDescription = diffListLeft.Items[0] as DiffDescription;
                    if (diffDescription != null && diffDescription.DiffType != DiffDescription.DiffTypeEnum.AddLines)
                    {// first line ist a diff element, select it
                        selectedIndex = 0;
                    }
                    else
                    {// first line is a no diff line jump to last no diff line before the first diff
                        // Example: for items [AddLines, diff, …] index 1 is selected; with a
                        // single item Math.Min keeps the index at 0.
                        selectedIndex = Math.Min(1, diffListLeft.Items.Count - 1);
                    }
                    break;
                case JumpToInfo.JumpType.Last:
                    DiffDescription diffDescriptionLastItem = diffListLeft.Items[diffListLeft.Items.Count - 1] as DiffDescription;
                    if (diffDescriptionLastItem != null && diffDescriptionLastItem.DiffType != DiffDescription.DiffTypeEnum.AddLines)
                    {// last item is a diff element, select it
                        selectedIndex = diffListLeft.Items.Count - 1;
                    }
                    else
                    {
                        // Selects the item before a trailing non-diff entry, or 0 when the list
                        // holds one item.
                        selectedIndex = Math.Max(diffListLeft.Items.Count - 2, 0);
                    }
                    break;
                case JumpToInfo.JumpType.Next:
                    // Next at the last item leaves the selection where it is.
                    if (selectedIndex != diffListLeft.Items.Count - 1)
                    {
                        // Example with [N0, D1, N2, D3], N meaning AddLines: from 0 the next item
                        // is a diff, so 1 is selected; from 1 the next is N2, so the index jumps
                        // two to D3. For [N0, D1, N2], starting from 1 the jump lands on N2 and
                        // then steps back to 1.
                        var next = diffListLeft.Items[selectedIndex + 1] as DiffDescription;
                        if (next != null && next.DiffType != DiffDescription.DiffTypeEnum.AddLines)
                        {// current item is NoDiff, next is diff
                            selectedIndex++;
                        }
                        else
                        {
                            // goto first no diff line after the diff
                            selectedIndex = Math.Min(selectedIndex + 2, diffListLeft.Items.Count - 1);
                            next = diffListLeft.Items[selectedIndex] as DiffDescription;
                            if (next != null && next.DiffType == DiffDescription.DiffTypeEnum.AddLines)
                            {
                                // we are at the end of diff and there comes no next diff
                                selectedIndex = Math.Max(0, selectedIndex - 1);
                            }
                        }
                    }
                    break;
                case JumpToInfo.JumpType.Previous:
                    // Using [N0, D1, N2, D3]: from 3 the previous item N2 is a non-diff, so the
                    // index drops by two to D1; from 1 it drops to 0 through Math.Max; at 0
                    // nothing changes.
                    if (selectedIndex != 0)
                    {
                        var previous = diffListLeft.Items[selectedIndex - 1] as DiffDescription;
                        if (previous != null && previous.DiffType != DiffDescription.DiffTypeEnum.AddLines)
                        {// current item is NoDiff, previous is diff
                            selectedIndex--;
                            previous = diffListLeft.Items[selectedIndex] as DiffDescription;
                            if (previous != null && previous.DiffType == DiffDescription.DiffTypeEnum.AddLines)
                            {// there comes one no diff before the diff
                                selectedIndex = Math.Min(selectedIndex + 1, diffListLeft.Items.Count - 1);
                            }
                        }
                        else
                        {
                            // goto the line two entries before
                            selectedIndex = Math.Max(selectedIndex - 2, 0);
                        }
                    }
                    break;
                default:
                    break;
            }

            // The index is assigned again even when no step applied, so the current item is still
            // scrolled into view.
            diffListLeft.SelectedIndex = selectedIndex;
            diffListLeft.ScrollIntoView(diffListLeft.Items[selectedIndex]);
        }

        /// <summary>
        /// Makes the ContentPresenter directly above the sending element stretch horizontally, so
        /// that element fills the width of its row. A sender that is not a FrameworkElement, or one
        /// whose parent is not a ContentPresenter, leaves the layout unchanged.
        /// </summary>
        void StretchDataTemplate(object sender, RoutedEventArgs e)
        {
            var grid = sender as FrameworkElement;
            if (grid == null)
            {
                return;
            }

            var border = VisualTreeHelper.GetParent(grid) as ContentPresenter;
            if (border == null)
            {
                return;
            }

            border.HorizontalAlignment = HorizontalAlignment.Stretch;
        }

        public event PropertyChangedEventHandler PropertyChanged;

    }
}
