/*
 * Shows one named category of property grid rows as a collapsible, headered list and hides itself
 * when none of its rows are visible. SetCategory swaps in a new item list: it detaches visibility
 * handlers from the old items, sets header, items and actions, restores the expanded state from a
 * static set of collapsed names shared by all instances, then attaches handlers to the new items
 * and computes visibility. Every change of an item's IsItemVisible recomputes IsCategoryVisible.
 * Toggling IsExpanded writes the header name into or out of the shared set, so a category
 * collapsed once stays collapsed the next time a category with that name is shown. Clear detaches
 * handlers, empties the control and has each item hand its editor back to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;

namespace LanviTix.Properties.Grid
{
    public class PropertyGridCategory : HeaderedItemsControl
    {
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            nameof(IsExpanded),
            typeof(bool),
            typeof(PropertyGridCategory),
            new PropertyMetadata(true, OnIsExpandedChange));

        /// <summary>
        /// Callers can only read this; UpdateVisibility sets it through the private key.
        /// </summary>
        private static readonly DependencyPropertyKey IsCategoryVisiblePropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(IsCategoryVisible), typeof(bool), typeof(PropertyGridCategory), new PropertyMetadata(default(bool)));
        public static DependencyProperty IsCategoryVisibleProperty = IsCategoryVisiblePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(Actions), typeof(IList<PropertyGridAction>), typeof(PropertyGridCategory),
            new PropertyMetadata(null));
        public static DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        /// <summary>
        /// Static, so collapsed state outlives any single control; a name leaves the set only when
        /// a category with that header is expanded.
        /// </summary>
        private static readonly HashSet<string> CollapsedCache;
        /// <summary>
        /// A single descriptor for the item visibility property, used to attach and detach change
        /// handlers on each item.
        /// </summary>
        private static readonly System.ComponentModel.DependencyPropertyDescriptor IsPropertyGridItemVisibleDescriptor;
        private IList<PropertyGridItem> currentItems;

        static PropertyGridCategory()
        {
            CollapsedCache = new HashSet<string>();
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyGridCategory),
                new FrameworkPropertyMetadata(typeof(PropertyGridCategory)));
            IsPropertyGridItemVisibleDescriptor =
                System.ComponentModel.DependencyPropertyDescriptor.FromProperty(PropertyGridItem.IsItemVisibleProperty,
                    typeof(PropertyGridItem));
        }

        public bool IsCategoryVisible
        {
            get { return (bool)GetValue(IsCategoryVisibleProperty); }
            private set { SetValue(IsCategoryVisiblePropertyKey, value); }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public IList<PropertyGridAction> Actions
        {
            get { return (IList<PropertyGridAction>)GetValue(ActionsProperty); }
            private set { SetValue(ActionsPropertyKey, value); }
        }

        /// <summary>
        /// PropertyGridItem objects are shown as they are; any other item is wrapped in a new
        /// PropertyGridItem container.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is PropertyGridItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new PropertyGridItem();
        }

        internal void SetCategory([CanBeNull]string category, IList<PropertyGridItem> items, IList<PropertyGridAction> actions)
        {
            // Must run while currentItems still holds the old list, or handlers would stay
            // attached to items no longer shown.
            Unsubscribe();
            currentItems = items;
            // A null header makes HasHeader false, so UpdateCollapsedCache never records the
            // uncategorized group; the lookup below maps a null category to the empty string.
            Header = category == string.Empty ? null : category; // We want the empty header for non-categorized to not be visible.

            ItemsSource = items;
            // Setting this raises OnIsExpandedChange only when the value actually changes.
            IsExpanded = !CollapsedCache.Contains(category ?? string.Empty);

            Actions = actions;
            Subscribe();
            UpdateVisibility();
        }

        internal void Clear(ItemEditorPool editorPool)
        {
            Unsubscribe();
            // The list is read before the control is reset; the field itself keeps pointing at
            // these items.
            var currentItems = this.currentItems;
            DataContext = null;
            ItemsSource = null;
            Header = null;
            Actions = null;

            if (currentItems != null)
            {
                foreach (var item in currentItems)
                {
                    item.ClearItem(editorPool);
                }
            }
        }

        private static void OnIsExpandedChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var category = (PropertyGridCategory)d;
            category.UpdateCollapsedCache();
        }

        private void UpdateCollapsedCache()
        {
            // Without a string header there is no name to remember, so the state is not cached.
            if (!HasHeader)
            {
                return;
            }

            var categoryName = Header as string;
            if (categoryName == null)
            {
                return;
            }

            if (IsExpanded)
            {
                if (CollapsedCache.Contains(categoryName))
                {
                    CollapsedCache.Remove(categoryName);
                }
            }
            else
            {
                if (!CollapsedCache.Contains(categoryName))
                {
                    CollapsedCache.Add(categoryName);
                }
            }
        }

        private void Subscribe()
        {
            if (currentItems == null)
            {
                return;
            }

            foreach (var item in currentItems)
            {
                IsPropertyGridItemVisibleDescriptor.AddValueChanged(item, OnItemIsVisibleChanged);
            }
        }

        private void Unsubscribe()
        {
            if (currentItems == null)
            {
                return;
            }

            foreach (var item in currentItems)
            {
                IsPropertyGridItemVisibleDescriptor.RemoveValueChanged(item, OnItemIsVisibleChanged);
            }
        }

        private void OnItemIsVisibleChanged(object sender, EventArgs e)
        {
            UpdateVisibility();
        }

        private void UpdateVisibility()
        {
            // False for no items, an empty list, or a list in which every item is hidden.
            IsCategoryVisible = currentItems != null && currentItems.Any(c => c.IsItemVisible);
        }
    }
}
