/*
 * A control that mirrors a GroupFilter's state in two read-only flags, HasItems and
 * IsFilterActive. Assigning Filter moves the SelectionChanged subscription from the old filter to
 * the new one and recomputes both flags. Each later selection change recomputes them again. With
 * no filter set, both flags stay false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Editors;
using LanviTix.Programming.Debugging.WatchWindow.Grid.Filter;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid
{
    internal class GroupFilterButton : Control
    {
        /// <summary>
        /// WPF runs the callback only when the effective value actually changes. The default is
        /// null, so no event subscription exists until a filter is first assigned.
        /// </summary>
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register(
            nameof(Filter), typeof(GroupFilter), typeof(GroupFilterButton),
            new PropertyMetadata(null,
                (d, e) => ((GroupFilterButton)d).UpdateCurrentFilter((GroupFilter)e.OldValue, (GroupFilter)e.NewValue)));

        /// <summary>
        /// The key is private, so only this class can set the flag. Outside code can read or bind
        /// to it but cannot write it.
        /// </summary>
        private static readonly DependencyPropertyKey IsFilterActivePropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(IsFilterActive), typeof(bool), typeof(GroupFilterButton),
                new PropertyMetadata(false));

        public static DependencyProperty IsFilterActiveProperty = IsFilterActivePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey HasItemsPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(HasItems), typeof(bool), typeof(GroupFilterButton),
                new PropertyMetadata(false));

        public static DependencyProperty HasItemsProperty = HasItemsPropertyKey.DependencyProperty;

        public bool IsFilterActive
        {
            get => (bool)GetValue(IsFilterActiveProperty);
            private set => SetValue(IsFilterActivePropertyKey, value);
        }

        public bool HasItems
        {
            get => (bool)GetValue(HasItemsProperty);
            private set => SetValue(HasItemsPropertyKey, value);
        }

        public GroupFilter Filter
        {
            get => (GroupFilter)GetValue(FilterProperty);
            set => SetValue(FilterProperty, value);
        }

        /// <summary>
        /// Unsubscribing from the replaced filter stops its later selection changes from refreshing
        /// this control. It also keeps the old filter from holding a reference to this control.
        /// </summary>
        void UpdateCurrentFilter(GroupFilter oldValue, GroupFilter newValue)
        {
            if (oldValue != null)
            {
                oldValue.SelectionChanged -= OnSelectionChanged;
            }

            if (newValue != null)
            {
                newValue.SelectionChanged += OnSelectionChanged;
            }

            Refresh();
        }

        void OnSelectionChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        void Refresh()
        {
            // A filter needs more than one group to count as having items. For example, a filter
            // with exactly one group gives false.
            HasItems = Filter != null && Filter.Groups.Count > 1;
            IsFilterActive = Filter != null && Filter.IsFilterActive;
        }
    }
}
