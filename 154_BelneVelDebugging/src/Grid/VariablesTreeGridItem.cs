/*
 * Row container for the variables tree grid at any depth, since it wraps its own children in
 * VariablesTreeGridItem as well. Each item finds its owning VariablesTreeGrid when initialized,
 * copies its selection state from it, reports IsSelected changes back, and forwards unhandled key
 * and mouse input to the grid's InputHandler. When child items are removed or reset it drops those
 * that are gone from the grid's SelectedItems.
 */
namespace BelneVel.Debugging.Grid
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Linq;

	public class VariablesTreeGridItem : HeaderedItemsControl
	{
		public static readonly DependencyProperty IsEditingProperty;
		public static readonly DependencyProperty IsExpandedProperty;
		public static readonly DependencyProperty IsSelectedProperty;
		public static readonly DependencyProperty TextColorProperty;
		public static readonly DependencyProperty IsSelectionActiveProperty;
		/// <summary>
		/// Write key for IsEditing; only code in this assembly can set it, through the internal
		/// setter.
		/// </summary>
		private static readonly DependencyPropertyKey IsEditingPropertyKey;
		private int? level;
		private VariablesTreeGrid parentGrid;

		static VariablesTreeGridItem()
		{
			IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(VariablesTreeGridItem),
				new FrameworkPropertyMetadata(false, VariablesTreeGridItem.OnIsExpandedChanged));

			IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(VariablesTreeGridItem),
				new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsSelectedChanged));

			TextColorProperty = DependencyProperty.Register("TextColor", typeof(Color), typeof(VariablesTreeGridItem),
				new PropertyMetadata(SystemColors.ControlTextColor));

			// Shares the grid's IsSelectionActive property, so GetIsSelectionActive reads it on
			// items too.
			IsSelectionActiveProperty = VariablesTreeGrid.IsSelectionActiveProperty.AddOwner(typeof(VariablesTreeGridItem));

			IsEditingPropertyKey = DependencyProperty.RegisterReadOnly("IsEditing", typeof(bool), typeof(VariablesTreeGridItem),
				new FrameworkPropertyMetadata(false));

			IsEditingProperty = IsEditingPropertyKey.DependencyProperty;

			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VariablesTreeGridItem),
				new FrameworkPropertyMetadata(typeof(VariablesTreeGridItem)));
		}

		public bool IsEditing
		{
			get { return (bool)GetValue(IsEditingProperty); }
			internal set { SetValue(IsEditingPropertyKey, value); }
		}

		public bool IsExpanded
		{
			get { return (bool)GetValue(IsExpandedProperty); }
			set { SetValue(IsExpandedProperty, value); }
		}

		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		public int Level
		{
			get
			{
				// Computed once and cached: an item not owned by another item is level 0 and each
				// nesting adds one, so a grandchild of a top row is level 2.
				if (this.level == null)
				{
					var parentItem = ItemsControlFromItemContainer(this) as VariablesTreeGridItem;
					this.level = parentItem != null ? parentItem.Level + 1 : 0;
				}
				return this.level.Value;
			}
		}

		public Color TextColor
		{
			get { return (Color)GetValue(TextColorProperty); }
			set { SetValue(TextColorProperty, value); }
		}

		public static bool GetIsSelectionActive(DependencyObject element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			return (bool)element.GetValue(IsSelectionActiveProperty);
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			return new VariablesTreeGridItem();
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is VariablesTreeGridItem;
		}

		protected override void OnGotFocus(RoutedEventArgs e)
		{
			//no-op
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			this.IsEditing = false;
			this.parentGrid = GetParentTreeGrid();
			if (this.parentGrid != null)
			{
				// A newly created container takes its selection state from the grid.
				this.IsSelected = this.parentGrid.IsSelected(this);
			}
		}

		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			// Without a grid the selection is left alone and the base handler is not called
			// either.
			if (this.parentGrid == null)
				return;

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Remove:
					foreach (object removedItem in e.OldItems)
					{
						this.parentGrid.SelectedItems.Remove(removedItem);
					}
					break;

				case NotifyCollectionChangedAction.Reset:
					// The selection is copied to an array because entries are removed during the
					// loop; a HashSet of all data items makes each membership test cheap.
					var items = new object[this.parentGrid.SelectedItems.Count];
					this.parentGrid.SelectedItems.CopyTo(items, 0);
					var itemSet = new HashSet<object>(this.parentGrid.GetAllDataItems().Cast<object>());
					foreach (var item in items)
					{
						if (!itemSet.Contains(item))
						{
							this.parentGrid.SelectedItems.Remove(item);
						}
					}
					break;
			}
			base.OnItemsChanged(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// Input already handled by the row or its content does not reach the grid's handler.
			if (e.Handled || this.parentGrid == null)
				return;

			this.parentGrid.InputHandler.OnItemKeyDown(this, e);
		}

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.Handled || this.parentGrid == null)
				return;

			this.parentGrid.InputHandler.OnItemMouseDown(this, e);
		}

		private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{

		}

		private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var item = d as VariablesTreeGridItem;
			// Forwards the new selection state to the grid through SetSelected; an item without a
			// grid only keeps the local value.
			if (item != null && item.parentGrid != null && e.NewValue != e.OldValue)
			{
				item.parentGrid.SetSelected(item, (bool)e.NewValue);
			}
		}

		private VariablesTreeGrid GetParentTreeGrid()
		{
			// Walks up item owners starting from this item itself; returns null if the chain ends
			// without a VariablesTreeGrid.
			ItemsControl current = this;
			while (current != null)
			{
				if (current is VariablesTreeGrid)
				{
					return (VariablesTreeGrid)current;
				}
				current = ItemsControlFromItemContainer(current);
			}
			return null;
		}
	}
}
