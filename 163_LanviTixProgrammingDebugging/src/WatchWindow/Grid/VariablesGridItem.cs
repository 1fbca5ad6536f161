/*
 * Acts as the item container for each row of VariablesGrid, and can hold nested containers of the
 * same type for child rows. On initialization it finds its owning grid by walking up the item
 * containers. It then takes its IsSelected state from the grid's SelectedItems, so that newly
 * generated containers show the current selection. Later IsSelected changes, removed child items
 * and key and mouse input are all forwarded to that grid.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LanviTix.Programming.Debugging.WatchWindow.Grid.Rows;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid
{
    internal class VariablesGridItem : HeaderedItemsControl
    {
        private static readonly DependencyPropertyKey IsEditingPropertyKey = DependencyProperty.RegisterReadOnly(
                    nameof(IsEditing), typeof(bool), typeof(VariablesGridItem), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsEditingProperty = IsEditingPropertyKey.DependencyProperty;

        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            nameof(IsExpanded), typeof(bool), typeof(VariablesGridItem), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            nameof(IsSelected), typeof(bool), typeof(VariablesGridItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsSelectedChanged));

        public static readonly DependencyProperty TextColorProperty = DependencyProperty.Register(
            nameof(TextColor), typeof(Color), typeof(VariablesGridItem), new PropertyMetadata(SystemColors.ControlTextColor));

        static VariablesGridItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VariablesGridItem), new FrameworkPropertyMetadata(typeof(VariablesGridItem)));
        }

        public bool IsEditing
        {
            get => (bool)GetValue(IsEditingProperty);
            internal set => SetValue(IsEditingPropertyKey, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        /// <summary>
        /// The depth is computed once from the parent container and then cached. A top-level row is
        /// 0 and a child of a child is 2.
        /// </summary>
        public int Level
        {
            get
            {
                if (!level.HasValue)
                {
                    var parent = ItemsControlFromItemContainer(this) as VariablesGridItem;
                    level = parent != null ? parent.Level + 1 : 0;
                }
                return level.Value;
            }
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new VariablesGridItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is VariablesGridItem;
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Workaround for an issue that causes the grid to scroll horizontally to 0
            // when changing the selection.
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // New containers always start out of edit mode.
            IsEditing = false;
            parentGrid = GetParentTreeGrid();
            if (parentGrid != null)
            {
                // A regenerated container picks up the selection that the grid keeps for its data
                // item.
                IsSelected = parentGrid.IsSelected(this);
            }
        }

        /// <summary>
        /// Keeps the grid's selection free of child data items that are no longer present. Without
        /// a parent grid, the method returns before the base call.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            if (parentGrid == null)
                return;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                    foreach (var old in e.OldItems)
                    {
                        // Removing an item from SelectedItems raises Remove on the grid, which
                        // deselects any container that still exists for it.
                        parentGrid.SelectedItems.Remove(old);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    {
                        // The selection is copied because removing entries while enumerating
                        // SelectedItems itself would fail.
                        var selectedItemsCopy = new object[parentGrid.SelectedItems.Count];
                        parentGrid.SelectedItems.CopyTo(selectedItemsCopy, 0);
                        // Only data items with a realized container count as present.
                        var currentItems = new System.Collections.Generic.HashSet<object>(parentGrid.GetAllDataItems().Cast<object>());
                        foreach (var selectedItem in selectedItemsCopy)
                        {
                            if (!currentItems.Contains(selectedItem))
                                parentGrid.SelectedItems.Remove(selectedItem);
                        }
                        break;
                    }
            }

            base.OnItemsChanged(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
                return;
            if (parentGrid == null)
                return;
            // Key and mouse input reach the grid's InputHandler only when the base handling did
            // not already mark the event handled.
            parentGrid.InputHandler.OnItemKeyDown(this, e);
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Handled)
                return;
            if (parentGrid == null)
                return;
            parentGrid.InputHandler.OnItemMouseDown(this, e);
        }

        private VariablesGrid parentGrid;

        private int? level;

        /// <summary>
        /// Forwards a change of IsSelected to the grid, which adds or removes the data item in
        /// SelectedItems.
        /// </summary>
        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is VariablesGridItem item)
            {
                if (item.parentGrid != null && e.NewValue != e.OldValue)
                    item.parentGrid.SetSelected(item, (bool)e.NewValue);
            }
        }

        private VariablesGrid GetParentTreeGrid()
        {
            // Starts with this container and moves up through the owning items controls until it
            // reaches the VariablesGrid, returning null when the chain ends first.
            for (ItemsControl current = this; current != null; current = ItemsControlFromItemContainer(current))
            {
                if (current is VariablesGrid variablesGrid)
                    return variablesGrid;
            }
            return null;
        }
    }
}
