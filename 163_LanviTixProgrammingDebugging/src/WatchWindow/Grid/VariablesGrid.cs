/*
 * Shows the variables of an IVariableMonitoring source as rows in a tree-shaped items control,
 * with filtering by group name and multi-selection. One VariableRow is built for each variable,
 * and rows are added or removed as the source raises events. The rows are shown through a
 * ListCollectionView whose filter asks the GroupFilter about each row. Selection is stored as data
 * items in SelectedItems rather than as containers. Collection changes are pushed onto the
 * realized VariablesGridItem containers, and each container writes its own IsSelected changes back
 * through SetSelected, so the two stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LanviTix.Programming.Debugging.VariableCompletion;
using LanviTix.Programming.Debugging.WatchWindow.Grid.Filter;
using LanviTix.Programming.Debugging.WatchWindow.Grid.Helper;
using LanviTix.Programming.Debugging.WatchWindow.Grid.Rows;
using LanviTix.ProgrammingCore.Debugging.VariableMonitoring;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid
{
    public class VariablesGrid : ItemsControl
    {
        public VariablesGrid()
        {
            SelectionHandler = new SelectionHandler(this);
            InputHandler = new InputHandler(this);

            variableRows = new ObservableCollection<VariableRow>();

            // A change of group selection in the filter refreshes the view. The same instance is
            // exposed through Filter so the template can bind to it.
            groupFilter = new GroupFilter();
            groupFilter.SelectionChanged += ApplyFilter;
            Filter = groupFilter;

            // Delete is bound to the Delete key with no modifiers, and it is enabled only while at
            // least one selected item is an IDeletableRow.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, DeleteSelection, CanDeleteSelection));
            InputBindings.Add(new KeyBinding(ApplicationCommands.Delete, Key.Delete, ModifierKeys.None));

            // Each grid gets its own collection here in place of the registered default. Its
            // change events drive the IsSelected state of the containers.
            SelectedItems = new ObservableCollection<object>();
            ((INotifyCollectionChanged)SelectedItems).CollectionChanged += OnSelectedItemsChanged;
        }

        #region  ---------- properties ------------------
        /// <summary>
        /// A new value unhooks the old source's events, hooks the new one and rebuilds every row.
        /// </summary>
        public static readonly DependencyProperty VariableMonitoringProperty = DependencyProperty.Register(
            nameof(VariableMonitoring), typeof(IVariableMonitoring), typeof(VariablesGrid),
            new PropertyMetadata((d, e) => ((VariablesGrid)d).OnVariableMonitoringChanged((IVariableMonitoring)e.OldValue, (IVariableMonitoring)e.NewValue)));

        public static readonly DependencyProperty CompletionProviderProperty = DependencyProperty.Register(
            nameof(CompletionProvider), typeof(IVariableCompletionProvider), typeof(VariablesGrid));

        /// <summary>
        /// This is true exactly when VariableMonitoring is non-null, and only
        /// OnVariableMonitoringChanged sets it.
        /// </summary>
        private static readonly DependencyPropertyKey VariablesAvailablePropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(VariablesAvailable), typeof(bool), typeof(VariablesGrid), new PropertyMetadata(false));

        public static DependencyProperty VariablesAvailableProperty = VariablesAvailablePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey SelectedItemsPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(SelectedItems), typeof(IList), typeof(VariablesGrid), new PropertyMetadata(new ObservableCollection<object>()));

        public static DependencyProperty SelectedItemsProperty = SelectedItemsPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey VariablesViewPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(VariablesView), typeof(ICollectionView), typeof(VariablesGrid), new PropertyMetadata(default(ICollectionView)));

        public static DependencyProperty VariablesViewProperty = VariablesViewPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey FilterPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(Filter), typeof(GroupFilter), typeof(VariablesGrid), new PropertyMetadata(default(GroupFilter)));

        public static DependencyProperty FilterProperty = FilterPropertyKey.DependencyProperty;

        static VariablesGrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VariablesGrid), new FrameworkPropertyMetadata(typeof(VariablesGrid)));
        }

        /// <summary>
        /// Holds one row per monitored variable and serves as the source of VariablesView. Rows are
        /// disposed here when they are removed or cleared.
        /// </summary>
        private readonly ObservableCollection<VariableRow> variableRows;
        private readonly GroupFilter groupFilter;

        public GroupFilter Filter
        {
            get => (GroupFilter)GetValue(FilterProperty);
            private set => SetValue(FilterPropertyKey, value);
        }

        public ICollectionView VariablesView
        {
            get => (ICollectionView)GetValue(VariablesViewProperty);
            private set => SetValue(VariablesViewPropertyKey, value);
        }

        public IList SelectedItems
        {
            get => (IList)GetValue(SelectedItemsProperty);
            private set => SetValue(SelectedItemsPropertyKey, value);
        }

        public IVariableMonitoring VariableMonitoring
        {
            get => (IVariableMonitoring)GetValue(VariableMonitoringProperty);
            set => SetValue(VariableMonitoringProperty, value);
        }

        public bool VariablesAvailable
        {
            get => (bool)GetValue(VariablesAvailableProperty);
            private set => SetValue(VariablesAvailablePropertyKey, value);
        }

        public IVariableCompletionProvider CompletionProvider
        {
            get => (IVariableCompletionProvider)GetValue(CompletionProviderProperty);
            set => SetValue(CompletionProviderProperty, value);
        }
        #endregion
        #region  ---------- methods ------------------

        internal SelectionHandler SelectionHandler { get; }

        internal InputHandler InputHandler { get; }

        private GridViewRowPresenter addVariablesRowPresenter;
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The add-variable row is built both here and on a monitoring change, because the
            // template may be applied before or after the source is set.
            addVariablesRowPresenter = (GridViewRowPresenter)Template.FindName("addVariablesRowPresenter", this);
            if(addVariablesRowPresenter != null)
                addVariablesRowPresenter.Content = VariableMonitoring == null ? null : new AddVariableViewRow(this, VariableMonitoring, null);
        }

        /// <summary>
        /// Clears the selection and then marks the container of the matching row as selected. That
        /// container feeds the data item back into SelectedItems through SetSelected.
        /// </summary>
        public void Select(IVariableReference variableReference)
        {
            // Clearing raises Reset, which deselects every realized container and forgets
            // lastSelectedItem.
            SelectedItems.Clear();
            if (variableReference == null)
                return;
            var variableRow = variableRows.FirstOrDefault(r => r.VariableReference == variableReference);
            if (variableRow == null)
                return;
            // If the row has no realized container, nothing ends up selected.
            foreach (var variablesGridItem in GetVariableGridItemsFor(new[] { variableRow }))
            {
                variablesGridItem.IsSelected = true;
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new VariablesGridItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is VariablesGridItem;
        }

        internal static IEnumerable<VariablesGridItem> RecursiveTreeViewItemEnumerable(
            ItemsControl parent, bool includeInvisible)
        {
            // This overload includes disabled containers.
            return RecursiveTreeViewItemEnumerable(parent, includeInvisible, true);
        }

        /// <summary>
        /// Walks the realized containers depth-first in display order, parent before children. For
        /// A with children A1 and A2, followed by B, it yields A, A1, A2, B.
        /// </summary>
        internal static IEnumerable<VariablesGridItem> RecursiveTreeViewItemEnumerable(
            ItemsControl parent, bool includeInvisible, bool includeDisabled)
        {
            foreach (var item in parent.Items)
            {
                var tve = (VariablesGridItem)parent.ItemContainerGenerator.ContainerFromItem(item);
                // Items without a generated container are skipped together with their whole
                // subtree.
                if (tve == null)
                    continue;
                if (!includeInvisible && !tve.IsVisible)
                    continue;
                if (!includeDisabled && !tve.IsEnabled)
                    continue;
                yield return tve;
                // Children of a collapsed item are visited only when invisible items are wanted.
                if (includeInvisible || tve.IsExpanded)
                {
                    foreach (var c in RecursiveTreeViewItemEnumerable(tve, includeInvisible, includeDisabled))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal void UpdateGroupFilter()
        {
            // Passes one name per row in sorted order, keeping duplicates.
            groupFilter.Refresh(variableRows?.Select(f => f.GroupName).OrderBy(f => f));
        }

        /// <summary>
        /// Each data item triggers a full scan of realized containers. Items without a container
        /// yield nothing, so the result can be shorter than the input.
        /// </summary>
        internal IEnumerable<VariablesGridItem> GetVariableGridItemsFor(IEnumerable dataItems)
        {
            if (dataItems == null)
                yield break;
            foreach (var dataItem in dataItems)
            {
                var result = RecursiveTreeViewItemEnumerable(this, true).FirstOrDefault(g => g.DataContext == dataItem);
                if (result != null)
                    yield return result;
            }
        }

        /// <summary>
        /// Returns the nodes of a range selection, inclusive at both ends, in order from firstNode
        /// toward lastNode.
        /// </summary>
        internal IEnumerable<VariablesGridItem> GetNodesToSelectBetween(VariablesGridItem firstNode, VariablesGridItem lastNode)
        {
            // Only visible, enabled containers take part, so indexes count shown rows.
            var sourceList = RecursiveTreeViewItemEnumerable(this, false, false).ToList();
            var firstIndex = sourceList.IndexOf(firstNode);
            var lastIndex = sourceList.IndexOf(lastNode);
            // IndexOf returns -1 for a node that is not in the list, which ends up here.
            if (firstIndex < 0 || firstIndex >= sourceList.Count)
                throw new InvalidOperationException("First node index " + firstIndex + "greater or equal than count " + sourceList.Count + ".");
            if (lastIndex < 0 || lastIndex >= sourceList.Count)
                throw new InvalidOperationException("Last node index " + lastIndex + " greater or equal than count " + sourceList.Count + ".");
            var selectedNodes = new List<VariablesGridItem>();
            if (lastIndex == firstIndex)
                return new List<VariablesGridItem> { firstNode };
            // For example, first index 2 and last index 5 give 2, 3, 4, 5, while first 5 and last
            // 2 give 5, 4, 3, 2.
            if (lastIndex > firstIndex)
            {
                for (var i = firstIndex; i <= lastIndex; i++)
                {
                    if (sourceList[i].IsVisible)
                        selectedNodes.Add(sourceList[i]);
                }
            }
            else
            {
                for (var i = firstIndex; i >= lastIndex; i--)
                {
                    if (sourceList[i].IsVisible)
                        selectedNodes.Add(sourceList[i]);
                }
            }
            return selectedNodes;
        }

        /// <summary>
        /// Yields the DataContext of every realized container, including those inside collapsed or
        /// hidden parents.
        /// </summary>
        internal IEnumerable GetAllDataItems()
        {
            foreach (var vgi in RecursiveTreeViewItemEnumerable(this, true))
                yield return vgi.DataContext;
        }

        // no accessors on the directly as could potentially be in de-virtualized UI-presentation.
        internal bool IsSelected(VariablesGridItem item)
        {
            return SelectedItems.Contains(item.DataContext);
        }

        // no accessors on the directly as could potentially be in de-virtualized UI-presentation.
        internal void SetSelected(VariablesGridItem item, bool isSelected)
        {
            // Returning early when nothing changes stops the loop between a container's IsSelected
            // callback and OnSelectedItemsChanged.
            if (IsSelected(item) == isSelected)
                return;
            if (isSelected)
            {
                SelectedItems.Add(item.DataContext);
            }
            else
            {
                SelectedItems.Remove(item.DataContext);
            }
        }
        private void ApplyFilter(object sender, EventArgs e)
        {
            VariablesView?.Refresh();
        }

        private void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add, Remove and Reset are expected, since the collection is changed through
            // Add, Remove and Clear.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Containers that are already selected are left alone, which keeps SetSelected
                    // from running again.
                    SetGridItemsSelected(GetVariableGridItemsFor(e.NewItems));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    SetGridItemDeselected(GetVariableGridItemsFor(e.OldItems));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // on de-virtualized presentation, only get items which are currently there.
                    foreach (var item in RecursiveTreeViewItemEnumerable(this, true))
                    {
                        // Because the collection is already empty, the SetSelected call this
                        // triggers finds nothing to change and returns.
                        if (item.IsSelected)
                            item.IsSelected = false;
                    }
                    lastSelectedItem = null;
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Tracks the data item of the most recent selection. Add sets it and Reset clears it.
        /// </summary>
        private object lastSelectedItem;
        private void SetGridItemDeselected(IEnumerable<VariablesGridItem> items)
        {
            foreach (var item in items)
            {
                item.IsSelected = false;
                if (item.DataContext == lastSelectedItem)
                    lastSelectedItem = SelectedItems.Count > 0 ? SelectedItems[SelectedItems.Count - 1] : null;
            }
        }

        private void SetGridItemsSelected(IEnumerable<VariablesGridItem> items)
        {
            object currentItem = null;
            foreach (var item in items)
            {
                if (!item.IsSelected)
                    item.IsSelected = true;
                currentItem = item.DataContext;
            }
            // The value becomes the last added item that has a realized container, or null if none
            // of them has one.
            lastSelectedItem = currentItem;
        }

        #region delete
        private void CanDeleteSelection(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SelectedItems.OfType<IDeletableRow>().Any();
        }

        private void DeleteSelection(object sender, ExecutedRoutedEventArgs e)
        {
            // The selection is copied first so that changes Delete makes to SelectedItems do not
            // disturb this loop.
            foreach (var cr in SelectedItems.OfType<IDeletableRow>().ToList())
            {
                cr.Delete();
            }
        }
        #endregion delete

        #region variableMonitoring
        private void OnVariableMonitoringChanged(IVariableMonitoring oldValue, IVariableMonitoring newValue)
        {
            if (oldValue != null)
            {
                oldValue.VariableAdded -= OnVariableAdded;
                oldValue.VariableRemoved -= OnVariableRemoved;
            }

            if (newValue != null)
            {
                newValue.VariableAdded += OnVariableAdded;
                newValue.VariableRemoved += OnVariableRemoved;
            }

            // Setting this together with the event hookup keeps the availability flag in line with
            // the subscribed source.
            VariablesAvailable = (newValue != null);
            if (addVariablesRowPresenter != null)
                addVariablesRowPresenter.Content = newValue == null ? null : new AddVariableViewRow(this, newValue, null);
            CreateNewVariablesView(newValue);
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift rows that have not been visited yet.
        /// Every row for the variable is removed before it is disposed.
        /// </summary>
        private void OnVariableRemoved(object sender, VariableEventArgs e)
        {
            for (var i = variableRows.Count - 1; i >= 0; i--)
            {
                var row = variableRows[i];
                if (row.VariableReference != e.Variable)
                    continue;
                variableRows.RemoveAt(i);
                row.Dispose();
            }
            UpdateGroupFilter();
        }

        private void OnVariableAdded(object sender, VariableEventArgs e)
        {
            // Uses the current VariableMonitoring rather than the event sender.
            variableRows.Add(new VariableRow(this, VariableMonitoring, e.Variable));
            UpdateGroupFilter();
        }

        private void CreateNewVariablesView(IVariableMonitoring variableMonitoring)
        {
            // Drops the old view first, then disposes and removes the old rows.
            ClearRows();
            if (variableMonitoring != null)
            {
                foreach (var variable in variableMonitoring.Variables)
                {
                    variableRows.Add(new VariableRow(this, variableMonitoring, variable));
                }
            }

            // Group names are refreshed before the new view is created, so the filter already
            // knows every group when the view first evaluates its rows.
            UpdateGroupFilter();

            // The view wraps variableRows directly, so later adds and removes appear without
            // building it again.
            VariablesView = new ListCollectionView(variableRows)
            {
                Filter = FilterVariables,
            };
            ItemsSource = VariablesView;
        }

        private bool FilterVariables(object obj)
        {
            // A row is shown only when the filter accepts its group, and any object that is not a
            // VariableRow is hidden.
            return obj is VariableRow variableRow && groupFilter.IsFiltered(variableRow.GroupName);
        }

        private void ClearRows()
        {
            VariablesView = null;
            foreach (var row in variableRows)
                row.Dispose();
            variableRows.Clear();
        }
        #endregion
        #endregion
    }
}
