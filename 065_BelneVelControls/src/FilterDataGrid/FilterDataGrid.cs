/*
 * A DataGrid that filters its rows by per-column filter values. Each column added to Columns gets
 * a listener on its FilterValue attached property. A change reads the column's FilterPath, value,
 * combo flag and highlighting terms into a FilterItem keyed by that path, and then replaces the
 * filter on ItemsSource's default view. The predicate walks the dotted path on each row through
 * cached reflection and keeps a row only if every active column matches: by equality for combo-box
 * columns, or by containing all search terms otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Controls;
using System.Reflection;

namespace BelneVel.Controls.FilterDataGrid
{
    public class FilterDataGrid : DataGrid
    {
        /// <summary>
        /// One entry per filter path; a later column with the same path replaces the earlier
        /// column's entry.
        /// </summary>
        private readonly Dictionary<string, FilterItem> filterItemsByValuePath = new Dictionary<string, FilterItem>();
        /// <summary>
        /// Reflection lookups cached by owning type and single path segment name, not by full path.
        /// </summary>
        private readonly Dictionary<string, PropertyInfo> propertyInfosByValuePath = new Dictionary<string, PropertyInfo>();

        private class FilterItem
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="FilterItem"/> class.
            /// </summary>
            /// <param name="exactMatch">if set to <c>true</c> values must be equal.</param>
            /// <param name="filterValue">The filter value.</param>
            public FilterItem(bool exactMatch, object filterValue, IEnumerable<string> terms)
            {
                ExactMatch = exactMatch;
                FilterValue = filterValue;
                HighlightingTerms = terms;
            }

            public bool ExactMatch { get; }
            public object FilterValue { get; }

            public IEnumerable<string> HighlightingTerms { get; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterDataGrid"/> class.
        /// </summary>
        public FilterDataGrid()
        {
            // Attached in the constructor, before any column exists, so each column added later
            // passes through OnColumnsCollectionChanged.
            Columns.CollectionChanged += OnColumnsCollectionChanged;
        }


        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Return is handled here in full and never passed to the base grid; when a row is
            // already selected it does nothing.
            if (e.Key == Key.Return)
            {
                if (SelectedItem == null && !Items.IsEmpty)
                {
                    // no object is selected
                    SelectedItem = Items.GetItemAt(0);
                    // Scrolling to the last row, running layout and then scrolling back to the
                    // first leaves the first row at the top with its container generated.
                    ScrollIntoView(Items[Items.Count - 1]);
                    UpdateLayout();
                    ScrollIntoView(SelectedItem);

                    // Under virtualization the container can still be missing, and focus then
                    // stays where it was.
                    if (!(ItemContainerGenerator.ContainerFromItem(SelectedItem) is DataGridRow dataGridRow))
                        return;

                    dataGridRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            else
                base.OnKeyDown(e);
        }

        private void ApplyFilterToDataGrid()
        {
            var collectionViewFilter =
                filterItemsByValuePath.All(c => c.Value == null)
                    ? null
                    : GetCollectionViewFilterPredicate();

            // GetDefaultView returns null while ItemsSource is unset, leaving nothing to filter.
            var defaultView = CollectionViewSource.GetDefaultView(ItemsSource);

            if (defaultView != null)
                defaultView.Filter = collectionViewFilter;
        }

        private Predicate<object> GetCollectionViewFilterPredicate()
        {
            // The predicate reads the dictionary each time an item is tested, not when the
            // predicate is created.
            return item =>
            {
                var included = true;

                // Only entries whose FilterValue is a non-empty string take part; a row passes
                // only when it matches all of them, and the first mismatch ends the loop.
                foreach (var filterEntry in filterItemsByValuePath.Where(c => !string.IsNullOrEmpty(c.Value.FilterValue as string)))
                {
                    var filterItem = filterEntry.Value;
                    var itemValue = GetItemPropertyValue(item, filterEntry.Key);

                    if (filterItem.ExactMatch)
                        included = Equals(itemValue, filterItem.FilterValue);
                    else
                    {
                        // A null value compares as empty text, and the lowercased text must
                        // contain every search term built from the column's highlighting terms.
                        var itemStringValueLower = (itemValue?.ToString() ?? string.Empty).ToLower();

                        included = HighlightingTextBlock.SearchTermsHelper
                            .CreateSearchTerms(filterItem.HighlightingTerms.ToList())
                            .All(itemStringValueLower.Contains);
                    }

                    if (!included)
                        break;
                }

                return included;
            };
        }

        private object GetItemPropertyValue(object item, string valuePath)
        {
            var value = item;

            // For path Customer.Name the loop reads Customer from the row and then Name from that
            // object; a null along the way, or a segment the runtime type lacks, yields null.
            foreach (var propertyName in valuePath.Split('.'))
            {
                if (value == null)
                    return null;

                PropertyInfo propertyInfo;
                // Keyed by the runtime type, so derived types get their own lookups; a missing
                // property is cached as null as well.
                var cacheKey = value.GetType().AssemblyQualifiedName + "|" + propertyName;

                if (propertyInfosByValuePath.ContainsKey(cacheKey))
                {
                    propertyInfo = propertyInfosByValuePath[cacheKey];
                }
                else
                {
                    propertyInfo = value.GetType().GetProperty(propertyName);
                    propertyInfosByValuePath.Add(cacheKey, propertyInfo);
                }

                value = propertyInfo?.GetValue(value, null);
            }

            return value;
        }

        private void OnColumnFilterValueChanged(object sender, EventArgs e)
        {
            if (!(sender is DataGridColumn dataGridColumn))
                return;

            // Columns without a FilterPath take no part in filtering.
            var valuePath = DataGridColumnExtensions.GetFilterPath(dataGridColumn);

            if (string.IsNullOrEmpty(valuePath))
                return;

            var filterValue = DataGridColumnExtensions.GetFilterValue(dataGridColumn);

            var useComboBoxFilterControl = DataGridColumnExtensions.GetUseComboBoxFilterControl(dataGridColumn);

            var highlightingTerms = DataGridColumnExtensions.GetHighlightingTerms(dataGridColumn);

            filterItemsByValuePath[valuePath] = new FilterItem(useComboBoxFilterControl, filterValue, highlightingTerms);

            ApplyFilterToDataGrid();
        }

        private void OnColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var action = e.Action;

            // Only additions attach the listener; a property descriptor is used because an
            // attached property raises no CLR event of its own.
            if (action != NotifyCollectionChangedAction.Add)
                return;

            foreach (var newDataGridColumn in e.NewItems)
            {
                DependencyPropertyDescriptor
                    .FromProperty(DataGridColumnExtensions.FilterValueProperty, typeof(DataGridColumn))
                    .AddValueChanged(newDataGridColumn, OnColumnFilterValueChanged);
            }
        }
    }
}
