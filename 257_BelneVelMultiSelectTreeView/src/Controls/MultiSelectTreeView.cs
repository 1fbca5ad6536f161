/*
 * The tree keeps its own ordered list of selected data items alongside WPF's single selection, and
 * mirrors that list onto each generated container's IsSelected. Item containers report presses
 * through SelectFromInput and BeginDragCandidate. Keyboard, mouse and drop events go to a stack of
 * handlers, newest first, and stop at the first handler that marks the event handled. A drag
 * starts in OnMouseMove once the pointer moves past the system drag distance from the recorded
 * press. Removing items or resetting the item list drops the affected data from the selection and
 * raises SelectionChanged.
 */
namespace BelneVel.MultiSelectTreeView.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// A tree view with a selection of several items (Ctrl toggles, Shift extends over the visible
    /// items) whose keyboard, mouse and drag and drop input goes to a stack of input handlers.
    /// </summary>
    public class MultiSelectTreeView : TreeView
    {
        /// <summary>
        /// The last element is the top of the stack and gets input first. One handler may implement
        /// several handler interfaces; each dispatch picks only the handlers of one kind.
        /// </summary>
        private readonly List<IStackedInputHandler> inputHandlers = new List<IStackedInputHandler>();

        /// <summary>
        /// Holds data items; a container is stored only when DataOf cannot map it to data. The last
        /// entry serves as the Shift anchor.
        /// </summary>
        private readonly ObservableCollection<object> selectedItems = new ObservableCollection<object>();

        /// <summary>
        /// The item of the latest left press. It is cleared when a move sees the button up or when
        /// a drag starts.
        /// </summary>
        private MultiSelectTreeViewItem dragCandidate;

        /// <summary>
        /// Press position relative to the tree; later moves are measured from it against the system
        /// drag thresholds.
        /// </summary>
        private Point dragStart;

        /// <summary>
        /// Raised when the selection changed.
        /// </summary>
        public new event EventHandler SelectionChanged;

        /// <summary>
        /// The selected data items, in the order they were selected.
        /// </summary>
        public new IList SelectedItems => this.selectedItems;

        /// <summary>
        /// The item selected last; null without a selection.
        /// </summary>
        public object LastSelectedItem => this.selectedItems.Count == 0 ? null : this.selectedItems[this.selectedItems.Count - 1];

        /// <summary>
        /// Puts <paramref name="handler"/> on top of the handler stack.
        /// </summary>
        public void PushInputHandler(IStackedInputHandler handler)
        {
            // There is no duplicate check: pushing the same handler twice makes it run twice for
            // each event. Connector handlers are told which tree they joined.
            this.inputHandlers.Add(handler);
            (handler as ITreeViewConnector)?.OnPushed(this);
        }

        /// <summary>
        /// Takes the top handler off the stack; null when the stack is empty.
        /// </summary>
        public IStackedInputHandler PopInputHandler()
        {
            if (this.inputHandlers.Count == 0)
            {
                return null;
            }

            // Pops in reverse push order, and a connector gets OnPopped only after it is removed.
            IStackedInputHandler top = this.inputHandlers[this.inputHandlers.Count - 1];
            this.inputHandlers.RemoveAt(this.inputHandlers.Count - 1);
            (top as ITreeViewConnector)?.OnPopped();
            return top;
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void ClearSelection()
        {
            if (this.selectedItems.Count == 0)
            {
                return;
            }

            // Each container is unmarked before the list is cleared. Items with no generated
            // container, for example under a never-expanded parent, are skipped by
            // SetContainerSelected.
            foreach (object item in this.selectedItems.ToList())
            {
                this.SetContainerSelected(item, false);
            }

            this.selectedItems.Clear();
            this.RaiseSelectionChanged();
        }

        /// <summary>
        /// Selects <paramref name="item"/> (a data item or its container), adding it to the
        /// selection or replacing the selection.
        /// </summary>
        public void SelectItem(object item, bool addToSelection)
        {
            // Containers are turned into their data items, so the list holds data whichever form
            // the caller passes.
            object data = this.DataOf(item);
            if (!addToSelection)
            {
                // The target itself is kept, so it keeps its place in the order. ToList takes a
                // copy because the loop removes from the list.
                foreach (object selected in this.selectedItems.Where(s => !Equals(s, data)).ToList())
                {
                    this.SetContainerSelected(selected, false);
                    this.selectedItems.Remove(selected);
                }
            }

            // Duplicates are never added. An item that is already selected keeps its earlier
            // position, so reselecting it does not make it LastSelectedItem.
            if (!this.selectedItems.Contains(data))
            {
                this.selectedItems.Add(data);
            }

            this.SetContainerSelected(data, true);
            // Raised even when nothing changed, for example when the only selected item is
            // selected again.
            this.RaiseSelectionChanged();
        }

        /// <summary>
        /// Takes <paramref name="item"/> out of the selection.
        /// </summary>
        public void UnselectItem(object item)
        {
            object data = this.DataOf(item);
            // The container is updated and the event raised only when something was actually
            // removed.
            if (this.selectedItems.Remove(data))
            {
                this.SetContainerSelected(data, false);
                this.RaiseSelectionChanged();
            }
        }

        internal void SelectFromInput(MultiSelectTreeViewItem item, ModifierKeys modifiers)
        {
            // Ctrl toggles the pressed item and takes precedence over Shift when both are held.
            if ((modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (item.IsSelected)
                {
                    this.UnselectItem(item);
                }
                else
                {
                    this.SelectItem(item, true);
                }

                return;
            }

            // Shift needs an anchor; with an empty selection the press falls through to a single
            // selection.
            if ((modifiers & ModifierKeys.Shift) == ModifierKeys.Shift && this.LastSelectedItem != null)
            {
                // Display order: each expanded parent comes before its children, and collapsed
                // subtrees are left out.
                List<MultiSelectTreeViewItem> visible = this.VisibleContainers(this).ToList();
                // The anchor is looked up by its data, because the list holds data rather than
                // containers.
                int from = visible.FindIndex(c => Equals(this.DataOf(c), this.LastSelectedItem));
                int to = visible.IndexOf(item);
                if (from >= 0 && to >= 0)
                {
                    // The range is inclusive and is added to the existing selection, raising
                    // SelectionChanged once per item. Example: anchor at index 2, press at 5 adds
                    // 3, 4 and 5, so 5 becomes the anchor. Anchor at 5, press at 2 adds 2, 3 and
                    // 4, so 4, not the pressed item, becomes the anchor.
                    for (int i = Math.Min(from, to); i <= Math.Max(from, to); i++)
                    {
                        this.SelectItem(visible[i], true);
                    }

                    return;
                }
            }

            // Reached with no modifier, or when Shift finds the anchor or the pressed item outside
            // the visible containers, such as an anchor inside a collapsed branch.
            this.SelectItem(item, false);
        }

        internal void BeginDragCandidate(MultiSelectTreeViewItem item, Point position)
        {
            // Recorded on every left press on an item; OnMouseMove decides whether it becomes a
            // drag.
            this.dragCandidate = item;
            this.dragStart = position;
        }

        /// <summary>
        /// Hands an input to the handlers from the top of the stack down, until one marks it
        /// handled.
        /// </summary>
        internal void ForEachHandler<T>(Action<T> call, RoutedEventArgs e)
            where T : class
        {
            // Iterates over a snapshot in top-down order, so a handler can push or pop during the
            // call without breaking the loop. A null e never stops the loop early, so every
            // handler runs.
            foreach (T handler in this.inputHandlers.AsEnumerable().Reverse().OfType<T>().ToList())
            {
                call(handler);
                if (e != null && e.Handled)
                {
                    break;
                }
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Every level creates the same container type, so each nested item can find the tree
            // and forward input to it.
            return new MultiSelectTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that already are containers are used as they are.
            return item is MultiSelectTreeViewItem;
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            // Reset supplies no OldItems, so the whole selection is dropped.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                this.selectedItems.Clear();
                this.RaiseSelectionChanged();
            }
            else if (e.OldItems != null)
            {
                bool changed = false;
                // Only items removed from the tree's top-level Items are checked; selected
                // descendants of a removed parent stay in the list.
                foreach (object old in e.OldItems)
                {
                    changed |= this.selectedItems.Remove(old);
                }

                if (changed)
                {
                    this.RaiseSelectionChanged();
                }
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Handlers see the event before TreeView does, and the base always runs, even when a
            // handler marked the event handled.
            this.ForEachHandler<IKeyboardHandler>(h => h.OnPreviewKeyDown(this, e), e);
            base.OnPreviewKeyDown(e);
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            this.ForEachHandler<IKeyboardHandler>(h => h.OnPreviewKeyUp(this, e), e);
            base.OnPreviewKeyUp(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            this.ForEachHandler<IKeyboardHandler>(h => h.OnKeyDown(this, e), e);
            // TreeView's own key handling runs only when no handler took the key.
            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Reached only where no item took the press: a press on the free area of the tree.
            if (!e.Handled)
            {
                this.ForEachHandler<IMouseHandler>(h => h.OnMouseDown(this, e), e);
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Mouse-move handlers run first, but marking the move handled does not stop the drag
            // check below.
            this.ForEachHandler<IMouseHandler>(h => h.OnMouseMove(this, e), e);
            if (this.dragCandidate != null)
            {
                // The button was released before passing the threshold, so the press was a click
                // and no drag starts.
                if (e.LeftButton != MouseButtonState.Pressed)
                {
                    this.dragCandidate = null;
                }
                else
                {
                    Vector moved = e.GetPosition(this) - this.dragStart;
                    // Either axis past its own minimum is enough. With 4 px minimums, moving 5 px
                    // right and 0 px down starts the drag.
                    if (Math.Abs(moved.X) > SystemParameters.MinimumHorizontalDragDistance
                        || Math.Abs(moved.Y) > SystemParameters.MinimumVerticalDragDistance)
                    {
                        MultiSelectTreeViewItem item = this.dragCandidate;
                        // Cleared before the handlers run, so one press starts at most one drag.
                        this.dragCandidate = null;
                        // The first handler, from the top, whose StartDrag returns true gets
                        // EndDrag immediately and ends the search. Since EndDrag follows at once,
                        // the drag work has to happen inside StartDrag.
                        foreach (IDragDropHandler handler in this.inputHandlers.AsEnumerable().Reverse().OfType<IDragDropHandler>().ToList())
                        {
                            if (handler.StartDrag(this, item))
                            {
                                handler.EndDrag(this, item);
                                break;
                            }
                        }
                    }
                }
            }

            base.OnMouseMove(e);
        }

        protected override void OnDrop(DragEventArgs e)
        {
            // Items mark their drops handled, so only drops on the tree's free area reach the
            // handlers here.
            if (!e.Handled)
            {
                this.ForEachHandler<IDragDropHandler>(h => h.OnDrop(this, e), e);
            }

            base.OnDrop(e);
        }

        private object DataOf(object item)
        {
            // A value that is not a container is treated as data already.
            var container = item as MultiSelectTreeViewItem;
            if (container == null)
            {
                return item;
            }

            // Asks the container's own generator. If no item is found, which gives null or
            // UnsetValue, the container itself stands in as the data.
            ItemsControl owner = ItemsControlFromItemContainer(container);
            object data = owner?.ItemContainerGenerator.ItemFromContainer(container);
            return data == null || data == DependencyProperty.UnsetValue ? container : data;
        }

        private void SetContainerSelected(object data, bool selected)
        {
            // The data may itself be a container, when an item is its own container; otherwise the
            // generated containers are searched.
            MultiSelectTreeViewItem container = data as MultiSelectTreeViewItem ?? this.FindContainer(this, data);
            if (container != null)
            {
                container.IsSelected = selected;
            }
        }

        private MultiSelectTreeViewItem FindContainer(ItemsControl parent, object data)
        {
            // A depth-first search over generated containers only, so a miss walks every generated
            // container and yields null. Items under parents that never generated containers keep
            // their look.
            if (parent.ItemContainerGenerator.ContainerFromItem(data) is MultiSelectTreeViewItem direct)
            {
                return direct;
            }

            foreach (object child in parent.Items)
            {
                if (parent.ItemContainerGenerator.ContainerFromItem(child) is MultiSelectTreeViewItem childContainer)
                {
                    MultiSelectTreeViewItem found = this.FindContainer(childContainer, data);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        private IEnumerable<MultiSelectTreeViewItem> VisibleContainers(ItemsControl parent)
        {
            // Containers that are not visible are skipped together with their whole subtree.
            foreach (object child in parent.Items)
            {
                if (parent.ItemContainerGenerator.ContainerFromItem(child) is MultiSelectTreeViewItem container && container.IsVisible)
                {
                    yield return container;
                    if (container.IsExpanded)
                    {
                        foreach (MultiSelectTreeViewItem inner in this.VisibleContainers(container))
                        {
                            yield return inner;
                        }
                    }
                }
            }
        }

        private void RaiseSelectionChanged()
        {
            this.SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
