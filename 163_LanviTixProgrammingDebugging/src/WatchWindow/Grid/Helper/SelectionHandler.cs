/*
 * Implements multi-selection, keyboard navigation and range selection for the variables grid on
 * top of its SelectedItems collection. That collection holds row data contexts, not the visual
 * items. Mouse and key handlers call Select or the FromKey methods; these find items through the
 * grid's recursive item enumeration, skip invisible ones and end in SelectCore. SelectCore applies
 * the Ctrl add, Shift range or plain single-selection rule and then moves focus. Focus, read back
 * through IsFocused, acts as the cursor for relative moves, and lastShiftRoot is the anchor that
 * Shift ranges extend from. Modifier state is read from the live keyboard, not from the event.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using LanviTix.Programming.Debugging.WatchWindow.Grid.Rows;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid.Helper
{
    internal class SelectionHandler
    {
        #region Fields

        private readonly VariablesGrid variablesGrid;

        /// <summary>
        /// Data context of the Shift-range anchor. Plain and Ctrl selection set it, and Shift
        /// ranges leave it unchanged, so repeated Shift moves all extend from the same anchor. It
        /// is cleared when that item is deselected.
        /// </summary>
        private object lastShiftRoot;

        #endregion

        #region Constructors

        public SelectionHandler(VariablesGrid variablesGrid)
        {
            this.variablesGrid = variablesGrid;
        }

        #endregion

        #region Properties

        internal static bool IsControlKeyDown
        {
            get { return (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control; }
        }

        private static bool IsShiftKeyDown
        {
            get { return (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removes the item's data context, drops it as the anchor if it was one and focuses the
        /// item; it always returns true.
        /// </summary>
        public bool Deselect(VariablesGridItem item, bool bringIntoView)
        {
            variablesGrid.SelectedItems.Remove(item.DataContext);

            if (item.DataContext == lastShiftRoot)
            {
                lastShiftRoot = null;
            }

            Focus(item);

            return true;
        }

        /// <summary>
        /// With Ctrl held, the item is toggled. Clicking the item that is already the only
        /// selection just refocuses it and makes it the anchor, leaving SelectedItems untouched.
        /// Every other case goes to SelectCore.
        /// </summary>
        public bool Select(VariablesGridItem item)
        {
            if (IsControlKeyDown)
            {
                if (variablesGrid.SelectedItems.Contains(item.DataContext))
                {
                    return Deselect(item, true);
                }

                return SelectCore(item);
            }

            if (variablesGrid.SelectedItems.Count == 1 && variablesGrid.SelectedItems[0] == item.DataContext)
            {
                Focus(item);
                lastShiftRoot = item.DataContext;

                return true;
            }

            return SelectCore(item);
        }

        /// <summary>
        /// Adds every enumerated item that is not yet selected, keeping existing entries and their
        /// order; focus and anchor are unchanged.
        /// </summary>
        public bool SelectAllFromKey()
        {
            var items = VariablesGrid.RecursiveTreeViewItemEnumerable(variablesGrid, false, false).ToList();

            foreach (var item in items.Where(i => !variablesGrid.SelectedItems.Contains(i.DataContext)))
            {
                variablesGrid.SelectedItems.Add(item.DataContext);
            }

            return true;
        }

        /// <summary>
        /// Applies one of three rules. Ctrl adds the item and makes it the anchor. Shift with a
        /// non-empty selection replaces the selection with the range from the anchor to the item.
        /// Otherwise the selection becomes just this item, and Shift with an empty selection also
        /// falls through to this single-item rule.
        /// </summary>
        public bool SelectCore(VariablesGridItem item)
        {
            if (IsControlKeyDown)
            {
                if (!variablesGrid.SelectedItems.Contains(item.DataContext))
                {
                    variablesGrid.SelectedItems.Add(item.DataContext);
                }

                lastShiftRoot = item.DataContext;
            }
            else if (IsShiftKeyDown && variablesGrid.SelectedItems.Count > 0)
            {
                var lastItemDataContext = lastShiftRoot;

                // Without an anchor, the first entry of SelectedItems is used as the anchor.
                if (lastItemDataContext == null)
                {
                    foreach (var selectedItem in variablesGrid.SelectedItems)
                    {
                        lastItemDataContext = selectedItem;
                        break;
                    }
                }

                // First throws if no grid item is found for the anchor's data context.
                var lastItem = variablesGrid.GetVariableGridItemsFor(new List<object> { lastItemDataContext }).First();

                var newSelection = variablesGrid.GetNodesToSelectBetween(lastItem, item).Select(n => n.DataContext).ToList();

                // Works from a copy, because the two loops below change SelectedItems while their
                // filters compare against its previous content. Example: with {A, C} selected and
                // the range {A, B}, C is removed and B is added. A stays in place, so unchanged
                // entries are neither removed nor re-added.
                var selectedItems = new object[variablesGrid.SelectedItems.Count];
                variablesGrid.SelectedItems.CopyTo(selectedItems, 0);

                // deselect items which are not in the new selection
                var itemsToDeselect = selectedItems.Where(i => !newSelection.Contains(i));
                foreach (var itemToDeselect in itemsToDeselect)
                {
                    variablesGrid.SelectedItems.Remove(itemToDeselect);
                }

                // select new items
                var newSelectionItems = newSelection.Where(i => !selectedItems.Contains(i));
                foreach (var newSelectionItem in newSelectionItems)
                {
                    variablesGrid.SelectedItems.Add(newSelectionItem);
                }
            }
            else
            {
                if (variablesGrid.SelectedItems.Count > 0)
                {
                    for (var i = variablesGrid.SelectedItems.Count - 1; i >= 0; i--)
                    {
                        variablesGrid.SelectedItems.RemoveAt(i);
                    }
                }

                variablesGrid.SelectedItems.Add(item.DataContext);
                lastShiftRoot = item.DataContext;
            }

            Focus(item);

            return true;
        }

        /// <summary>
        /// Space acts on the focused item. An unselected item is added without clearing the others.
        /// A selected item is deselected only while Ctrl is held; otherwise nothing changes.
        /// Returns false when no item has focus. Besides changing SelectedItems, this also sets
        /// IsSelected on the item directly.
        /// </summary>
        public bool SelectCurrentBySpace()
        {
            var focusedItem = GetFocusedItem();
            if (focusedItem == null)
            {
                return false;
            }

            if (variablesGrid.SelectedItems.Contains(focusedItem.DataContext))
            {
                if (IsControlKeyDown)
                {
                    if (!Deselect(focusedItem, true))
                    {
                        return false;
                    }

                    focusedItem.IsSelected = false;
                }
            }
            else
            {
                focusedItem.IsSelected = true;

                if (!variablesGrid.SelectedItems.Contains(focusedItem.DataContext))
                {
                    variablesGrid.SelectedItems.Add(focusedItem.DataContext);
                }
            }

            return true;
        }

        // Select Home
        public bool SelectFirstFromKey()
        {
            var items = VariablesGrid.RecursiveTreeViewItemEnumerable(variablesGrid, false, false).ToList();
            var firstItem = GetFirstItem(items);

            return SelectFromKey(firstItem);
        }

        // Select End
        public bool SelectLastFromKey()
        {
            var items = VariablesGrid.RecursiveTreeViewItemEnumerable(variablesGrid, false, false).ToList();
            var lastItem = GetLastItem(items);

            return SelectFromKey(lastItem);
        }

        // Select Arrow Down
        public bool SelectNextFromKey()
        {
            var items = VariablesGrid.RecursiveTreeViewItemEnumerable(variablesGrid, false, false).ToList();
            // With no focused item the index is -1, so Down selects the first visible item.
            var nextItem = GetNextItem(GetFocusedItem(), items);

            return SelectFromKey(nextItem);
        }

        // Select Next Page
        public bool SelectPageDownFromKey()
        {
            return SelectPageUpDown(true);
        }

        // Select Prev Page
        public bool SelectPageUpFromKey()
        {
            return SelectPageUpDown(false);
        }

        // Select Arrow Left
        public bool SelectParentFromKey()
        {
            // Walks up the visual tree to the nearest enclosing VariablesGridItem. A top-level
            // item has no such ancestor, and having no focused item starts the walk from null;
            // both cases end with SelectFromKey(null), which returns false.
            var focusedItem = GetFocusedItem();
            DependencyObject visual = focusedItem;
            while (visual != null)
            {
                visual = VisualTreeHelper.GetParent(visual);
                if (visual is VariablesGridItem)
                {
                    break;
                }
            }

            return SelectFromKey(visual as VariablesGridItem);
        }

        // Select Arrow Up
        public bool SelectPreviousFromKey()
        {
            var items = VariablesGrid.RecursiveTreeViewItemEnumerable(variablesGrid, false, false).ToList();
            var previousItem = GetPreviousItem(GetFocusedItem(), items);

            return SelectFromKey(previousItem);
        }

        internal void StartEdit(DependencyObject item)
        {
            // Edits the first writable VariableTextBox in depth-first visual order; if none is
            // found, nothing happens.
            var textBox = FindTextBoxes(item).FirstOrDefault(t => !t.IsReadOnly);
            textBox?.StartEdit();
        }
#endregion

#region Helper Methods

        /// <summary>
        /// Depth-first search over visual children that does not descend into a VariableTextBox
        /// once it finds one.
        /// </summary>
        private static IEnumerable<VariableTextBox> FindTextBoxes(DependencyObject parent)
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (!(child is VariableTextBox))
                {
                    var children = FindTextBoxes(child);
                    foreach (var tb in children)
                    {
                        yield return tb;
                    }
                }
                else
                {
                    yield return (VariableTextBox)child;
                }
            }
        }

        private static void Focus(VariablesGridItem item)
        {
            if (!item.IsFocused)
            {
                item.Focus();
            }
        }

        /// <summary>
        /// In all of these helpers, only visible items count as navigation targets.
        /// </summary>
        private static VariablesGridItem GetFirstItem(IEnumerable<VariablesGridItem> items)
        {
            return items.FirstOrDefault(t => t.IsVisible);
        }

        private static VariablesGridItem GetLastItem(IList<VariablesGridItem> items)
        {
            for (var i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].IsVisible)
                {
                    return items[i];
                }
            }

            return null;
        }

        private static VariablesGridItem GetNextItem(VariablesGridItem item, IList<VariablesGridItem> items)
        {
            // A null or unlisted item gives index -1, so the search starts at the first item.
            var index = item == null ? -1 : items.IndexOf(item);
            for (var i = index + 1; i < items.Count; i++)
            {
                if (items[i].IsVisible)
                {
                    return items[i];
                }
            }

            return null;
        }

        private static VariablesGridItem GetPreviousItem(VariablesGridItem item, IList<VariablesGridItem> items)
        {
            // With index -1 the loop does not run, so Up with nothing focused returns null and
            // does nothing.
            var index = item == null ? -1 : items.IndexOf(item);
            for (var i = index - 1; i >= 0; i--)
            {
                if (items[i].IsVisible)
                {
                    return items[i];
                }
            }

            return null;
        }

        /// <summary>
        /// IsFocused is true only for the element that holds focus itself, so this returns null
        /// while focus sits in a child such as a text box.
        /// </summary>
        private VariablesGridItem GetFocusedItem()
        {
            var items = VariablesGrid.RecursiveTreeViewItemEnumerable(variablesGrid, false, false);
            return items.FirstOrDefault(item => item.IsFocused);
        }

        /// <summary>
        /// With Ctrl held, navigation keys only move focus and leave the selection for Space to
        /// change.
        /// </summary>
        private bool SelectFromKey(VariablesGridItem item)
        {
            if (item == null)
            {
                return false;
            }

            if (IsControlKeyDown)
            {
                Focus(item);
                return true;
            }

            return SelectCore(item);
        }

        /// <summary>
        /// Moves by about one viewport, measured from the top of the focused item: the page height
        /// is the grid height minus two row heights. Example: with grid height 400, row height 20
        /// and the focused item's top at 100, the limit going down is 460. The walk stops on the
        /// first visible item whose top exceeds 460, or on the last item, and selects it. Going up
        /// works the same way with a limit of -260.
        /// </summary>
        private bool SelectPageUpDown(bool down)
        {
            var items = VariablesGrid.RecursiveTreeViewItemEnumerable(variablesGrid, false, false).ToList();
            var item = GetFocusedItem();

            if (item == null)
            {
                // With nothing focused, Page Down jumps to the last visible item and Page Up to
                // the first.
                return down ? SelectLastFromKey() : SelectFirstFromKey();
            }

            // Calculate max y based on the currently focused item
            var topY = item.TransformToAncestor(variablesGrid).Transform(new Point()).Y;
            // The item template must contain an element named itemGrid; otherwise FindName returns
            // null and the next line throws.
            var itemGrid = (FrameworkElement)item.Template.FindName("itemGrid", item);
            var pageHeight = variablesGrid.ActualHeight - itemGrid.ActualHeight * 2.0d;
            if (!down)
            {
                pageHeight = -pageHeight;
            }
            var maxY = topY + pageHeight;

            VariablesGridItem nextItem;
            double itemTopY;
            do
            {
                nextItem = down ? GetNextItem(item, items) : GetPreviousItem(item, items);
                if (nextItem == null)
                {
                    break;
                }

                item = nextItem;
                itemTopY = item.TransformToAncestor(variablesGrid).Transform(new Point()).Y;
                // Going down, the first item past the limit has already been assigned to item, so
                // that item is the one selected; the down loop only exits through a break.
                if (down && itemTopY > maxY)
                {
                    break;
                }

                // If going up, test after
            } while (down || itemTopY >= maxY);

            return SelectFromKey(item);
        }

        #endregion
    }
}
