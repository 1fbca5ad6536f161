/*
 * Each item container forwards its key, mouse and drag-drop events, together with itself, to the
 * handler stack of the nearest MultiSelectTreeView above it. An item that is not inside such a
 * tree forwards nothing. A left press selects through the tree, records a drag candidate and takes
 * focus. A right press selects only an item that is not already selected, so an existing multiple
 * selection survives it.
 */
namespace BelneVel.MultiSelectTreeView.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Item container of a <see cref="MultiSelectTreeView"/>: hands its input to the tree's
    /// handler stack and takes part in the tree's multiple selection.
    /// </summary>
    public class MultiSelectTreeViewItem : TreeViewItem
    {
        /// <summary>
        /// Whether the item is in the tree's selection. Kept apart from the single selection of
        /// <see cref="TreeView"/>, which would take it from every other item.
        /// </summary>
        public static new readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(MultiSelectTreeViewItem), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Whether the item is in the tree's selection.
        /// </summary>
        public new bool IsSelected
        {
            // Because the property uses new, code that reads IsSelected through a TreeViewItem
            // reference sees WPF's single selection, not this one.
            get { return (bool)this.GetValue(IsSelectedProperty); }
            set { this.SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// The tree that holds this item.
        /// </summary>
        public MultiSelectTreeView ParentTreeView
        {
            get
            {
                // Walks up the owning ItemsControls one level at a time on every access. The
                // result is null while the item is not generated inside a tree.
                ItemsControl parent = ItemsControlFromItemContainer(this);
                while (parent != null && !(parent is MultiSelectTreeView))
                {
                    parent = ItemsControlFromItemContainer(parent);
                }

                return parent as MultiSelectTreeView;
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Nested levels create the same container type, so every descendant can forward input
            // to the tree.
            return new MultiSelectTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MultiSelectTreeViewItem;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Handlers get this item first; WPF's own handling then runs whatever they did.
            this.ParentTreeView?.ForEachHandler<IKeyboardHandler>(h => h.OnPreviewKeyDown(this, e), e);
            base.OnPreviewKeyDown(e);
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            this.ParentTreeView?.ForEachHandler<IKeyboardHandler>(h => h.OnPreviewKeyUp(this, e), e);
            base.OnPreviewKeyUp(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            this.ParentTreeView?.ForEachHandler<IKeyboardHandler>(h => h.OnKeyDown(this, e), e);
            // Base key handling runs only when no handler took the key.
            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            this.ParentTreeView?.ForEachHandler<IKeyboardHandler>(h => h.OnKeyUp(this, e), e);
            base.OnKeyUp(e);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            MultiSelectTreeView tree = this.ParentTreeView;
            // The Handled check means that only the innermost item acts on a press that bubbles up
            // through its parent items.
            if (tree != null && !e.Handled)
            {
                // The selection is updated before the handlers see the press, so they read the new
                // selection.
                tree.SelectFromInput(this, Keyboard.Modifiers);
                tree.ForEachHandler<IMouseHandler>(h => h.OnMouseDown(this, e), e);
                // The position is taken relative to the tree, the same frame that the tree's
                // OnMouseMove measures in.
                tree.BeginDragCandidate(this, e.GetPosition(tree));
                this.Focus();
                // Marked handled so that parent items and the tree's OnMouseDown do not act on the
                // press again.
                e.Handled = true;
            }

            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            MultiSelectTreeView tree = this.ParentTreeView;
            if (tree != null && !e.Handled)
            {
                // A right press keeps the selection if the item is already selected; otherwise the
                // item becomes the only selection, and any held modifiers are ignored.
                if (!this.IsSelected)
                {
                    tree.SelectFromInput(this, ModifierKeys.None);
                }

                tree.ForEachHandler<IMouseHandler>(h => h.OnMouseDown(this, e), e);
                // Right presses never become drag candidates.
                e.Handled = true;
            }

            base.OnMouseRightButtonDown(e);
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            this.ParentTreeView?.ForEachHandler<IMouseHandler>(h => h.OnMouseDoubleClick(this, e), e);
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            this.ParentTreeView?.ForEachHandler<IMouseHandler>(h => h.OnMouseUp(this, e), e);
            base.OnMouseUp(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            this.ParentTreeView?.ForEachHandler<IDragDropHandler>(h => h.OnDragOver(this, e), e);
            base.OnDragOver(e);
        }

        protected override void OnPreviewDrop(DragEventArgs e)
        {
            this.ParentTreeView?.ForEachHandler<IDragDropHandler>(h => h.OnPreviewDrop(this, e), e);
            base.OnPreviewDrop(e);
        }

        protected override void OnDrop(DragEventArgs e)
        {
            this.ParentTreeView?.ForEachHandler<IDragDropHandler>(h => h.OnDrop(this, e), e);
            // Marked handled even when no handler acted, so the tree's OnDrop leaves the drop
            // alone.
            e.Handled = true;
            base.OnDrop(e);
        }
    }
}
