namespace BelneVel.Debugging.Grid
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using BelneVel.CoreUtil.Logging;

	/// <summary>
	///     The variables tree grid shows variables to be watched with their value, location and group/sub group.
	/// </summary>
	public class VariablesTreeGrid : ItemsControl
	{
		/// <summary>
		///     DependencyProperty for <see cref="Columns"/> property.
		/// </summary>
		public static readonly DependencyProperty ColumnsProperty =
			DependencyProperty.Register("Columns", typeof(GridViewColumnCollection), typeof(VariablesTreeGrid), new PropertyMetadata(null));

		/// <summary>
		///     DependencyProperty for <see cref="GridConfiguration"/> property.
		/// </summary>
		public static readonly DependencyProperty GridConfigurationProperty =
			DependencyProperty.Register("GridConfiguration", typeof(WatchWindowConfiguration), typeof(VariablesTreeGrid), new PropertyMetadata(WatchWindowConfiguration.Default(null), OnGridConfigurationChanged));

		/// <summary>
		///     The identifier for the IsSelectionActive attached property.
		/// </summary>
		public static readonly DependencyProperty IsSelectionActiveProperty;

		/// <summary>
		///     The read-only key for the IsSelectionActive property.
		/// </summary>
		public static readonly DependencyPropertyKey IsSelectionActivePropertyKey;

		/// <summary>
		///     DependencyProperty for <see cref="LastSelectedItem"/> property.
		/// </summary>
		public static readonly DependencyProperty LastSelectedItemProperty =
			DependencyProperty.Register("LastSelectedItem", typeof(object), typeof(VariablesTreeGrid), new PropertyMetadata(null));

		/// <summary>
		///     DependencyProperty for <see cref="SelectedItems"/> property.
		/// </summary>
		public static readonly DependencyProperty SelectedItemsProperty =
			DependencyProperty.Register("SelectedItems", typeof(IList), typeof(VariablesTreeGrid), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemsPropertyChanged));

		/// <summary>
		///     DependencyProperty for <see cref="VariablesModel"/> property.
		/// </summary>
		public static readonly DependencyProperty VariablesModelProperty =
			DependencyProperty.Register("VariablesModel", typeof(VariableServiceViewModel), typeof(VariablesTreeGrid), new PropertyMetadata(null, OnVariablesViewModelChanged));

		/// <summary>
		/// Looks up the default style by this type, so the theme's VariablesTreeGrid style applies
		/// instead of the ItemsControl one.
		/// </summary>
		static VariablesTreeGrid()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(VariablesTreeGrid), new FrameworkPropertyMetadata(typeof(VariablesTreeGrid)));

			// Registered as attached and inherited, so every row container in the subtree reads
			// the same value. It is read-only, so it can only be written through this key.
			IsSelectionActivePropertyKey =
				DependencyProperty.RegisterAttachedReadOnly(
					"IsSelectionActive",
					typeof(bool),
					typeof(VariablesTreeGrid),
					new FrameworkPropertyMetadata(
						false,
						FrameworkPropertyMetadataOptions.Inherits));

			// Must run after the key is created, since the public identifier is taken from it.
			IsSelectionActiveProperty = IsSelectionActivePropertyKey.DependencyProperty;
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="VariablesTreeGrid"/> class.
		/// </summary>
		public VariablesTreeGrid()
        {
            this.Background = new SolidColorBrush(SystemColors.WindowColor);
            this.BorderThickness = new Thickness(1);
            this.BorderBrush = SystemColors.ActiveBorderBrush;

            // The handlers get this grid in their constructors and use it for every selection and
            // key action.
            this.SelectionHandler = new SelectionHandler(this);
			this.InputHandler = new InputHandler(this);
			// Each instance gets its own list, because the property default is null. Setting it
			// runs OnSelectedItemsPropertyChanged, which subscribes OnSelectedItemsChanged, so
			// rows follow the list from the start.
			this.SelectedItems = new ObservableCollection<object>();
            // Stores a local false so descendants inherit false until keyboard focus enters the
            // grid.
            this.SetValue(IsSelectionActivePropertyKey, false);

			// Delete is enabled only while a selected data item implements IDeletableItem; see
			// CanDeleteSelection.
			this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, this.DeleteSelection, this.CanDeleteSelection));
			this.InputBindings.Add(new KeyBinding(ApplicationCommands.Delete, Key.Delete, ModifierKeys.None));

			// Columns are created here, but their configured widths are applied only when
			// GridConfiguration changes or the add-variable row is set. The metadata default does
			// not raise the change callback.
			this.InitializeColumns();
        }

		/// <summary>
		///     Occurs when the selection changed.
		/// </summary>
		public event EventHandler SelectionChanged;

		/// <summary>
		///     Gets or sets the columns within this control.
		/// </summary>
		public GridViewColumnCollection Columns
		{
			get
			{
				return (GridViewColumnCollection)GetValue(ColumnsProperty);
			}

			set
			{
				this.SetValue(ColumnsProperty, value);
			}
		}

		/// <summary>
		///     Gets or sets the grid configuration which configures the columns within the grid.
		/// </summary>
		public WatchWindowConfiguration GridConfiguration
		{
			get
			{
				return (WatchWindowConfiguration)this.GetValue(GridConfigurationProperty);
			}

			set
			{
				this.SetValue(GridConfigurationProperty, value);
			}
		}

		/// <summary>
		///     Gets or sets the last selected item.
		/// </summary>
		public object LastSelectedItem
		{
			get
			{
				return this.GetValue(LastSelectedItemProperty);
			}

			set
			{
				this.SetValue(LastSelectedItemProperty, value);
			}
		}

		/// <summary>
		///     Gets or sets the selected items.
		/// </summary>
		public IList SelectedItems
		{
			get
			{
				return (IList)this.GetValue(SelectedItemsProperty);
			}

			set
			{
				this.SetValue(SelectedItemsProperty, value);
			}
		}

		/// <summary>
		///     Gets or sets the variables model.
		/// </summary>
		public VariableServiceViewModel VariablesModel
		{
			get
			{
				return (VariableServiceViewModel)this.GetValue(VariablesModelProperty);
			}

			set
			{
				this.SetValue(VariablesModelProperty, value);
			}
		}

		/// <summary>
		///     Gets the dummy new variable row presenter.
		/// </summary>
		internal GridViewRowPresenter AddVariablesRowPresenter { get; private set; }

		/// <summary>
		///     Gets the grid input handler.
		/// </summary>
		internal InputHandler InputHandler { get; private set; }

		/// <summary>
		///     Gets the grid selection handler.
		/// </summary>
		internal SelectionHandler SelectionHandler { get; private set; }

		/// <summary>
		///     Returns a value indicating whether the specified element has a selection.
		/// </summary>
		/// <param name="element">A reference to the element for which the selection information is to be obtained.</param>
		/// <returns>
		///     True if the element or its nested content element has a selection;
		///     otherwise, false.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		///     The element cannot be null.
		/// </exception>
		public static bool GetIsSelectionActive(DependencyObject element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}

			return (bool)element.GetValue(IsSelectionActiveProperty);
		}

		/// <summary>
		///     Called when an internal process or application calls <see cref="FrameworkElement.ApplyTemplate"/>, 
		///     which is invoked whenever application code or internal processes (such as a rebuilding layout pass) 
		///     call <see cref="UIElement.Measure(Size)"/>. 
		///     In simplest terms, this means the method is called just before a UI element displays in an application. 
		///     For more information, see remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Null when the template has no element of that name, and the hook below is then
			// skipped. An element with that name but another type makes the cast throw.
			this.AddVariablesRowPresenter = (GridViewRowPresenter)this.Template.FindName("addVariablesRowPresenter", this);

			if (this.AddVariablesRowPresenter != null)
			{
				// Focusing the add-variable row empties the selection, so Delete and the other
				// selection actions no longer target existing rows.
				this.AddVariablesRowPresenter.GotKeyboardFocus += (sender, args) => this.SelectedItems.Clear();
			}

			// Also called when VariablesModel changes, because the template and the model can
			// arrive in either order. The row is filled only once both exist.
			this.SetDummyAddVariablesRow();
		}

		/// <summary>
		///     Recursively iterates over all container items.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="includeInvisible">Include invisible items?.</param>
		/// <returns>An enumerable of the recursively enumerated tree view items.</returns>
		internal static IEnumerable<VariablesTreeGridItem> RecursiveTreeViewItemEnumerable(ItemsControl parent, bool includeInvisible)
		{
			return RecursiveTreeViewItemEnumerable(parent, includeInvisible, true);
		}

		/// <summary>
		///     Recursively iterates over all container items.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="includeInvisible">Include invisible items?.</param>
		/// <param name="includeDisabled">Include disabled items?.</param>
		/// <returns>An enumerable of the recursively enumerated tree view items.</returns>
		internal static IEnumerable<VariablesTreeGridItem> RecursiveTreeViewItemEnumerable(ItemsControl parent, bool includeInvisible, bool includeDisabled)
		{
			// Parents are yielded before their children, so the order matches the rows from top to
			// bottom. Index-based navigation and range selection depend on this order.
			foreach (object child in parent.Items)
			{
				// Items without a generated container are skipped, so results cover only realized
				// rows.
				var itemContainer = (VariablesTreeGridItem)parent.ItemContainerGenerator.ContainerFromItem(child);
				if (itemContainer == null)
				{
					continue;
				}

				if (!includeInvisible && !itemContainer.IsVisible)
				{
					continue;
				}

				if (!includeDisabled && !itemContainer.IsEnabled)
				{
					continue;
				}

				yield return itemContainer;

				// Children of a collapsed row are only walked when invisible rows are requested.
				if (!includeInvisible && !itemContainer.IsExpanded)
				{
					continue;
				}

				foreach (VariablesTreeGridItem childItemContainer in RecursiveTreeViewItemEnumerable(itemContainer, includeInvisible, includeDisabled))
				{
					yield return childItemContainer;
				}
			}
		}

		/// <summary>
		///     Recursively iterates over all model items.
		/// </summary>
		/// <returns>
		///     An enumerable of the recursively enumerated data context items of the tree view items.
		/// </returns>
		internal IEnumerable GetAllDataItems()
		{
			// Includes rows under collapsed parents, but still only rows that have a generated
			// container.
			foreach (VariablesTreeGridItem item in RecursiveTreeViewItemEnumerable(this, true))
			{
				yield return item.DataContext;
			}
		}

		/// <summary>
		///     Gets the grid item under the mouse.
		/// </summary>
		/// <returns>The grid item under the mouse.</returns>
		internal VariablesTreeGridItem GetGridItemUnderMouse()
		{
			// Walks up the visual parents from the element under the pointer to the nearest row.
			// Returns null when the pointer is not over a row.
			DependencyObject dependencyObject = Mouse.DirectlyOver as DependencyObject;
			while (dependencyObject != null)
			{
				var treeViewItem = dependencyObject as VariablesTreeGridItem;
				if (treeViewItem != null)
				{
					return treeViewItem;
				}

				dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
			}

			return null;
		}

		/// <summary>
		///     Will get a list of nodes to select between. This method exists for when the
		///     user shift-selects a number of variables, so we know which variables were added
		///     to the selection.
		/// </summary>
		/// <param name="firstNode">The first node.</param>
		/// <param name="lastNode">The last node.</param>
		/// <returns>The nodes to select between.</returns>
		internal IEnumerable<VariablesTreeGridItem> GetNodesToSelectBetween(VariablesTreeGridItem firstNode, VariablesTreeGridItem lastNode)
		{
			// Collapsed and disabled rows are left out, so the range covers only rows the user can
			// reach.
			var allTreeViewItems = RecursiveTreeViewItemEnumerable(this, false, false).ToList();
			int firstIndex = allTreeViewItems.IndexOf(firstNode);
			int lastIndex = allTreeViewItems.IndexOf(lastNode);

			// An anchor that is no longer among the reachable rows starts the range at the target.
			if (firstIndex < 0)
			{
				firstIndex = lastIndex;
				firstNode = lastNode;
			}

			if (firstIndex >= allTreeViewItems.Count)
			{
				throw new InvalidOperationException("First node index " + firstIndex + "greater or equal than count " + allTreeViewItems.Count + ".");
			}

			if (lastIndex >= allTreeViewItems.Count)
			{
				throw new InvalidOperationException("Last node index " + lastIndex + " greater or equal than count " + allTreeViewItems.Count + ".");
			}

			var allBetween = new List<VariablesTreeGridItem>();
			// The same node at both ends returns just that node, without the visibility test.
			if (lastIndex == firstIndex)
			{
				return new List<VariablesTreeGridItem> { firstNode };
			}

			if (lastIndex > firstIndex)
			{
				// Example: anchor at index 2 and target at 5 gives rows 2, 3, 4, 5.
				for (int i = firstIndex; i <= lastIndex; i++)
				{
					if (allTreeViewItems[i].IsVisible)
					{
						allBetween.Add(allTreeViewItems[i]);
					}
				}
			}
			else
			{
				// Target above the anchor: anchor 5 and target 2 gives 5, 4, 3, 2. In both
				// directions the list starts at the anchor and ends at the target.
				for (int i = firstIndex; i >= lastIndex; i--)
				{
					if (allTreeViewItems[i].IsVisible)
					{
						allBetween.Add(allTreeViewItems[i]);
					}
				}
			}

			return allBetween;
		}

		/// <summary>
		///     Gets variables tree grid items mapped from gridDataItems inputs.
		/// </summary>
		/// <param name="dataItems">All items in the variables model.</param>
		/// <returns>All variables tree grid items.</returns>
		internal IEnumerable<VariablesTreeGridItem> GetTreeViewItemsFor(IEnumerable dataItems)
		{
			if (dataItems == null)
			{
				yield break;
			}

			// For each data item, yields the first row whose DataContext is that same reference
			// (object != compares references). Data items without a realized row yield nothing.
			// Cost is the number of data items times the number of rows.
			foreach (object dataItem in dataItems)
			{
				foreach (VariablesTreeGridItem treeViewItem in RecursiveTreeViewItemEnumerable(this, true))
				{
					if (treeViewItem.DataContext != dataItem)
					{
						continue;
					}

					yield return treeViewItem;
					break;
				}
			}
		}

		/// <summary>
		///     Gets a value indicating whether this item is selected.
		/// </summary>
		/// <param name="item">An item.</param>
		/// <returns>true if this item is selected; otherwise false if it is not.</returns>
		internal bool IsSelected(VariablesTreeGridItem item)
		{
			// Selection is kept as data items, not containers, so it stays tied to the
			// DataContext.
			return this.SelectedItems.Contains(item.DataContext);
		}

		/// <summary>
		///     Sets a value indicating whether this item is selected.
		/// </summary>
		/// <param name="item">An item.</param>
		/// <param name="isSelected">true if this item is selected; otherwise false if it is not.</param>
		internal void SetSelected(VariablesTreeGridItem item, bool isSelected)
		{
			// This early return keeps SelectedItems free of duplicates and avoids needless change
			// events.
			if (this.IsSelected(item) == isSelected)
			{
				return;
			}

			if (isSelected)
			{
				this.SelectedItems.Add(item.DataContext);
			}
			else
			{
				this.SelectedItems.Remove(item.DataContext);
			}
		}

		/// <summary>
		///     Is called when <see cref="ItemsControl.GetContainerForItemOverride"/>
		///     is called to create the container that is used to display the data.
		/// </summary>
		/// <returns>A new <see cref="VariablesTreeGridItem"/> object to be used as the container for this control.</returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			return new VariablesTreeGridItem();
		}

		/// <summary>
		///     Checks if the element is its own container.
		/// </summary>
		/// <param name="item">Candidate item.</param>
		/// <returns>True if the item is its own container.</returns>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is VariablesTreeGridItem;
		}

		/// <summary>
		///     Is called whenever <see cref="Control.IsKeyboardFocusWithinProperty"/> changes on this control.
		/// </summary>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing
		///     the event data describing the DependencyProperty that changed and its old and new value.</param>
		protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnIsKeyboardFocusWithinChanged(e);

			bool isActive = false;
			if (this.IsKeyboardFocusWithin)
			{
				isActive = true;
			}
			else
			{
				var focusedElement = Keyboard.FocusedElement as DependencyObject;
				if (focusedElement != null)
				{
					var visualRoot = GetVisualRoot(this) as UIElement;
					if (visualRoot != null && visualRoot.IsKeyboardFocusWithin)
					{
						if (!Equals(FocusManager.GetFocusScope(focusedElement), visualRoot))
						{
							isActive = true;
						}
					}
				}
			}

			// Written only on a real change, so the inherited value is not pushed through the
			// subtree again for nothing.
			if ((bool)this.GetValue(IsSelectionActiveProperty) == isActive)
			{
				return;
			}

			this.SetValue(IsSelectionActivePropertyKey, isActive);
		}

		/// <summary>
		///     Called when the <see cref="ItemsControl.Items"/> property changes.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			// Runs before the base handling, so SelectedItems never keeps data items that have
			// left Items. Reset reports no old items, so the whole selection is cleared. Add and
			// Move leave the selection alone.
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
					if (e.OldItems != null)
					{
						foreach (object item in e.OldItems)
						{
							this.SelectedItems.Remove(item);
						}
					}

					break;

				case NotifyCollectionChangedAction.Reset:
					this.SelectedItems.Clear();
					break;
			}

			base.OnItemsChanged(e);
		}

		/// <summary>
		///     Called when the selection changes.
		/// </summary>
		protected virtual void RaiseSelectionChanged()
		{
			// Copied to a local, so a handler that unsubscribes between the check and the call
			// cannot cause a null call.
			EventHandler handler = this.SelectionChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		///     Gets the visual root.
		/// </summary>
		/// <param name="d">The dependency object.</param>
		/// <returns>The visual root </returns>
		private static Visual GetVisualRoot(DependencyObject d)
		{
			var fceParent = d as FrameworkContentElement;
			if (fceParent != null)
			{
				return GetVisualRoot(fceParent.Parent);
			}

			return null;
		}

		/// <summary>
		///     Triggered when the <see cref="GridConfigurationProperty"/> property changes.
		/// </summary>
		/// <param name="d">The element on which the property has changed.</param>
		/// <param name="e">The event data for the event.</param>
		private static void OnGridConfigurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var treeGrid = d as VariablesTreeGrid;
			if (treeGrid != null)
			{
				treeGrid.ApplyColumnConfigurations();
			}
		}

		/// <summary>
		///     Triggered when the selected items changed.
		/// </summary>
		/// <param name="d">The element on which the property has changed.</param>
		/// <param name="e">The event data for the event.</param>
		private static void OnSelectedItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var variablesTreeGrid = (VariablesTreeGrid)d;

			if (e.OldValue != null)
			{
				var oldCollectionChanged = e.OldValue as INotifyCollectionChanged;
				if (oldCollectionChanged != null)
				{
					// Unhooks the replaced list, so its later changes no longer drive this grid's
					// rows. A list without INotifyCollectionChanged is accepted, but rows then do
					// not follow its changes.
					oldCollectionChanged.CollectionChanged -= variablesTreeGrid.OnSelectedItemsChanged;
				}
			}

			if (e.NewValue != null)
			{
				var newCollectionChanged = e.NewValue as INotifyCollectionChanged;
				if (newCollectionChanged != null)
				{
					newCollectionChanged.CollectionChanged += variablesTreeGrid.OnSelectedItemsChanged;
				}
			}
		}

		/// <summary>
		///     Triggered when the <see cref="VariablesModelProperty"/> property changes.
		/// </summary>
		/// <param name="d">The element on which the property has changed.</param>
		/// <param name="e">The event data for the event.</param>
		private static void OnVariablesViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var treeGrid = d as VariablesTreeGrid;
			if (treeGrid != null)
			{
				treeGrid.SetDummyAddVariablesRow();
			}
		}

		/// <summary>
		///     Applies the width configurations for all columns.
		/// </summary>
		private void ApplyColumnConfigurations()
		{
			// Column settings are matched by position: name, value, location, group, as built in
			// InitializeColumns. Reordering the columns changes which setting each column
			// receives.
			if (this.Columns == null || this.GridConfiguration == null)
			{
				return;
			}

			for (int i = 0; i < this.Columns.Count; i++)
			{
				GridViewColumn column = this.Columns[i];

				switch (i)
				{
					case 0:
						column.Width = this.GridConfiguration.ColumnName.Width;
						break;
					case 1:
						column.Width = this.GridConfiguration.ColumnValue.Width;
						break;
					case 2:
						column.Width = this.GridConfiguration.ColumnLocation.Width;
						break;
					case 3:
						column.Width = this.GridConfiguration.ColumnGroup.Width;
						break;
				}
			}
		}

		/// <summary>
		///     Determines whether the currently selected items can be deleted.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event parameter.</param>
		private void CanDeleteSelection(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				// Failures, for example a null SelectedItems, disable the command instead of
				// throwing during command routing.
				e.CanExecute = this.SelectedItems.OfType<IDeletableItem>().Any();
			}
			catch (Exception)
			{
				e.CanExecute = false;
			}
		}

		/// <summary>
		///     Deletes all currently selected items.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event parameter.</param>
		private void DeleteSelection(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				// Works on a snapshot. Delete can remove the item from Items, and OnItemsChanged
				// then removes it from SelectedItems, which would break iteration over the live
				// list.
				foreach (IDeletableItem deletableObject in this.SelectedItems.OfType<IDeletableItem>().ToList())
				{
					deletableObject.Delete();
				}
			}
			catch (Exception error)
			{
				// An exception stops the remaining deletions. Items already deleted stay deleted,
				// and the error is logged, not rethrown.
				DebugLogger.WriteError(error);
			}
		}

		/// <summary>
		///     Initializes the columns.
		/// </summary>
		private void InitializeColumns()
		{
			// Loads Generic.xaml from this assembly. A missing resource makes LoadComponent throw,
			// and a missing key gives a null template selector.
			var resourceDictionary = (ResourceDictionary)Application.LoadComponent(new Uri(@"/BelneVel.Debugging;component/Themes/Generic.xaml", UriKind.Relative));

			// The widths 200, 400, 120 and 80 apply until a configuration is applied.
			var columns = new GridViewColumnCollection();
			var column = new GridViewColumn
			{
				Header = Properties.Resources.Name,
				Width = 200,
				CellTemplateSelector = (DataTemplateSelector)resourceDictionary["nameColumnTemplateSelector"]
			};

			columns.Add(column);
			column = new GridViewColumn
			{
				Header = Properties.Resources.Value,
				Width = 400,
				CellTemplateSelector = (DataTemplateSelector)resourceDictionary["valueColumnTemplateSelector"]
			};

			columns.Add(column);
			column = new GridViewColumn
			{
				Header = Properties.Resources.Location,
				Width = 120,
				CellTemplateSelector = (DataTemplateSelector)resourceDictionary["pathColumnTemplateSelector"]
			};

			columns.Add(column);
			column = new GridViewColumn
			{
				Header = Properties.Resources.Group,
				Width = 80,
				CellTemplateSelector = (DataTemplateSelector)resourceDictionary["groupColumnTemplateSelector"]
			};

			columns.Add(column);
			this.Columns = columns;
		}

		/// <summary>
		///     Triggered when the selected items changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
		private void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			object lastSelectedItem;
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// LastSelectedItem becomes the last added item that has a realized row, or
					// null when none of the added items has one.
					lastSelectedItem = null;

					foreach (VariablesTreeGridItem treeViewItem in this.GetTreeViewItemsFor(e.NewItems))
					{
						if (!treeViewItem.IsSelected)
						{
							treeViewItem.IsSelected = true;
						}

						lastSelectedItem = treeViewItem.DataContext;
					}

					this.LastSelectedItem = lastSelectedItem;
					break;

				case NotifyCollectionChangedAction.Remove:
					foreach (VariablesTreeGridItem treeViewItem in this.GetTreeViewItemsFor(e.OldItems))
					{
						treeViewItem.IsSelected = false;

						if (treeViewItem.DataContext == this.LastSelectedItem)
						{
							// When the removed item was the last selected one, this falls back to
							// the end of the list, or to null once it is empty.
							this.LastSelectedItem = this.SelectedItems.Count > 0 ? this.SelectedItems[this.SelectedItems.Count - 1] : null;
						}
					}

					break;
				case NotifyCollectionChangedAction.Reset:
					// Clear arrives as Reset, so every row, including rows under collapsed
					// parents, is unselected.
					foreach (VariablesTreeGridItem item in RecursiveTreeViewItemEnumerable(this, true))
					{
						if (item.IsSelected)
						{
							item.IsSelected = false;
						}
					}

					this.LastSelectedItem = null;
					break;
				// Replace and Move on SelectedItems are not handled and throw here.
				default:
					throw new InvalidOperationException();
			}

			// Raised once per collection change, after rows and LastSelectedItem are updated. A
			// shift range therefore raises it once per item added or removed.
			this.RaiseSelectionChanged();
		}

		/// <summary>
		///     Sets the dummy add variables row.
		/// </summary>
		private void SetDummyAddVariablesRow()
		{
			if (this.AddVariablesRowPresenter != null && this.VariablesModel != null)
			{
				// A new placeholder is made each time, bound to the current model. This only
				// happens when both the template part and the model exist.
				this.AddVariablesRowPresenter.Content = new AddVariableViewModelDummy(this.VariablesModel);
				this.ApplyColumnConfigurations();
			}
		}
	}
}
