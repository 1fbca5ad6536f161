/*
 * Lets a ListView be sorted by clicking its GridView column headers, all through attached
 * properties. Setting Command or IsSortable to true hooks a Click handler on the ListView. Each
 * header click works out a property name and picks a direction by comparing it with the arrow on
 * the last sorted header. It then runs the bound command, or a built-in command that replaces the
 * view's sort descriptions if none is bound. Finally it moves the SortAdorner arrow to the clicked
 * header. The last sorted header is remembered per ListView in a private attached property, and
 * that is the only state kept between clicks.
 */
using BelneVel.Controls.Adorners;
using BelneVel.Controls.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace BelneVel.Controls.Behaviors.ListViewBehaviors
{
    /// <summary>
    /// This class provides a bunch of attached properties that can be used to sort a grid, view or control derived from ListView, by clicking on
    /// the column header. The behavior will apply a <see cref="SortAdorner"/> as well as invoke a command so that the clients can
    /// handle their own sorting. See the usage example below.
    /// <example>
    /// <![CDATA[<ListView ItemsSource="{Binding}" useBindingBehaviors:ColumnSortBehavior.IsSortable="True" useBindingBehaviors:ColumnSortBehavior.Command="{Binding Path=..., Mode=OneWay}">]]>
    /// </example>
    /// </summary>
    public static class ColumnSortBehavior
    {
        /// <summary>
        /// Any change of this value on a ListView also sets IsSortable to true, so binding a
        /// command alone turns sorting on. On other element types the value is stored but nothing
        /// is hooked.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof (ICommand), typeof (ColumnSortBehavior), new UIPropertyMetadata(CommandChanged));

        /// <summary>
        /// Set this on a GridViewColumn to name the property to sort by. When it is absent, the
        /// column's DisplayMemberBinding supplies the name instead.
        /// </summary>
        public static readonly DependencyProperty PropertyNameProperty =
            DependencyProperty.RegisterAttached("PropertyName", typeof (string), typeof (ColumnSortBehavior), new UIPropertyMetadata(null));

        public static readonly DependencyProperty IsSortableProperty =
            DependencyProperty.RegisterAttached("IsSortable", typeof (bool), typeof (ColumnSortBehavior), new PropertyMetadata(OnIsSortableChanged));

        /// <summary>
        /// Read from the ListView each time a sort is applied and handed to the new SortAdorner.
        /// </summary>
        public static readonly DependencyProperty AdornerPlacementModeProperty =
            DependencyProperty.RegisterAttached("AdornerPlacementMode", typeof (AdornerPlacementMode), typeof (ColumnSortBehavior));

        /// <summary>
        /// Private per-ListView record of the header that currently carries the arrow, so the next
        /// click can find and remove it.
        /// </summary>
        private static readonly DependencyProperty SortedColumnHeaderProperty
            = DependencyProperty.RegisterAttached("SortedColumnHeader", typeof (GridViewColumnHeader), typeof (ColumnSortBehavior), new UIPropertyMetadata(null));

        public static AdornerPlacementMode GetAdornerPlacementMode(DependencyObject obj)
        {
            return (AdornerPlacementMode)obj.GetValue(AdornerPlacementModeProperty);
        }

        public static ICommand GetCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(CommandProperty);
        }

        public static bool GetIsSortable(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsSortableProperty);
        }

        public static string GetPropertyName(DependencyObject obj)
        {
            return (string)obj.GetValue(PropertyNameProperty);
        }

        public static void SetAdornerPlacementMode(DependencyObject obj, AdornerPlacementMode value)
        {
            obj.SetValue(AdornerPlacementModeProperty, value);
        }

        public static void SetCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(CommandProperty, value);
        }

        public static void SetIsSortable(DependencyObject obj, bool value)
        {
            obj.SetValue(IsSortableProperty, value);
        }

        public static void SetPropertyName(DependencyObject obj, string value)
        {
            obj.SetValue(PropertyNameProperty, value);
        }

        private static void CommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var listView = obj as ListView;

            if (listView == null)
            {
                return;
            }

            listView.SetValue(IsSortableProperty, true);
        }

        /// <summary>
        /// Adds the arrow to the header's adorner layer, where GetSortAdorner finds it again on the
        /// next click.
        /// </summary>
        private static void AddSortAdorner(UIElement columnHeader, ListSortDirection direction, string propertyName, AdornerPlacementMode placementMode)
        {
            var adorner = new SortAdorner(columnHeader, direction, propertyName, placementMode);
            AdornerLayer.GetAdornerLayer(columnHeader).Add(adorner);
        }

        private static void ApplySort(string propertyName, ListView listView, GridViewColumnHeader sortedColumnHeader)
        {
            // A first click, or a click on a different property than last time, starts descending.
            var direction = ListSortDirection.Descending;

            var currentSortedColumnHeader = GetSortedColumnHeader(listView);

            // Without a bound command, sorting falls back to the ListView's own items view.
            var command = GetCommand(listView) ?? new SortListViewCommand(listView);

            var placementMode = GetAdornerPlacementMode(listView);

            // The old adorner holds the last direction and property, so it serves as the sort
            // state. Clicking Name twice gives Descending then Ascending, and clicking Age after
            // that gives Descending again.
            var oldSortAdorner = GetSortAdorner(currentSortedColumnHeader);
            if (oldSortAdorner != null)
            {
                // the property that is about to be sorted is already sorted so lets invert the direction.
                if (oldSortAdorner.PropertyName == propertyName)
                {
                    direction = oldSortAdorner.Direction == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                }

                // Remove the old adorner
                RemoveSortAdorner(currentSortedColumnHeader, oldSortAdorner);
            }

            var parameter = new SortByPropertyParameter(propertyName, direction);

            // If the command declines, the method returns before the arrow is added and before the
            // remembered header is updated.
            if (!command.CanExecute(parameter))
            {
                return;
            }

            command.Execute(parameter);

            // The arrow is added only after the command has run, so its direction matches the sort
            // just executed.
            AddSortAdorner(sortedColumnHeader, direction, propertyName, placementMode);

            // save the sorted column header so we can remove the starting arrow the next time the grid/view is sorted.
            SetSortedColumnHeader(listView, sortedColumnHeader);
        }

        private static void ColumnHeaderOnClick(object sender, RoutedEventArgs e)
        {
            // Clicks from any button inside the ListView bubble up to here. OriginalSource narrows
            // them to column headers, and headers without a Column are ignored.
            var columnHeader = e.OriginalSource as GridViewColumnHeader;
            if (columnHeader == null || columnHeader.Column == null)
            {
                return;
            }

            // The attached PropertyName on the column takes precedence. Otherwise the name comes
            // from the column's binding, and an empty result makes the header unsortable.
            var propertyName = GetPropertyName(columnHeader.Column) ?? GetPropertyNameFromDisplayMemberBinding(columnHeader);
            if (string.IsNullOrEmpty(propertyName))
            {
                return;
            }

            // The sort state lives on the enclosing ListView, so the click is dropped if none is
            // found.
            var listView = VisualHelper.FindAncestor<ListView>(columnHeader);
            if (listView == null)
            {
                return;
            }

            ApplySort(propertyName, listView, columnHeader);
        }

        private static string GetPropertyNameFromDisplayMemberBinding(GridViewColumnHeader columnHeader)
        {
            // Prefers the binding's XPath and falls back to the PropertyPath text. Returns null
            // when the column has no Binding.
            var bindingProperty = columnHeader.Column.DisplayMemberBinding as Binding;

            if (bindingProperty == null)
            {
                return null;
            }
            string propertyName = bindingProperty.XPath;

            if (string.IsNullOrEmpty(propertyName))
            {
                propertyName = bindingProperty.Path != null ? bindingProperty.Path.Path : null;
            }

            return propertyName;
        }

        private static SortAdorner GetSortAdorner(UIElement currentSortedColumnHeader)
        {
            if (currentSortedColumnHeader == null)
            {
                return null;
            }

            var adorners = AdornerLayer.GetAdornerLayer(currentSortedColumnHeader).GetAdorners(currentSortedColumnHeader);
            // GetAdorners returns null when the element has no adorners, so that case is treated
            // as an empty list. Only the first SortAdorner found is used.
            return (adorners ?? new Adorner[0]).OfType<SortAdorner>().FirstOrDefault();
        }

        private static GridViewColumnHeader GetSortedColumnHeader(DependencyObject obj)
        {
            return (GridViewColumnHeader)obj.GetValue(SortedColumnHeaderProperty);
        }

        private static void OnIsSortableChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var listView = obj as ListView;
            // Other element types, and new values that are not a bool, are ignored.
            if (listView == null || !(e.NewValue is bool))
            {
                return;
            }

            // Delegates to the same static method compare equal, so a fresh delegate can remove
            // one added earlier. Removing before adding keeps repeated true assignments from
            // attaching the handler twice.
            var clickHandler = new RoutedEventHandler(ColumnHeaderOnClick);
            if ((bool) e.NewValue)
            {
                listView.RemoveHandler(ButtonBase.ClickEvent, clickHandler);
                listView.AddHandler(ButtonBase.ClickEvent, clickHandler);
            }
            else
            {
                listView.RemoveHandler(ButtonBase.ClickEvent, clickHandler);
            }
        }

        private static void RemoveSortAdorner(GridViewColumnHeader currentSortedColumnHeader, SortAdorner sortAdorner)
        {
            AdornerLayer.GetAdornerLayer(currentSortedColumnHeader).Remove(sortAdorner);
        }

        private static void SetSortedColumnHeader(DependencyObject obj, GridViewColumnHeader value)
        {
            obj.SetValue(SortedColumnHeaderProperty, value);
        }

        /// <summary>
        /// Fallback command that sorts through the ListView's Items view, so the ordering is done
        /// by the collection view rather than by the caller.
        /// </summary>
        private class SortListViewCommand : ICommand
        {
            private readonly ListView listView;

            public SortListViewCommand(ListView listView)
            {
                this.listView = listView;
            }

            public event EventHandler CanExecuteChanged;

            public void Execute(object parameter)
            {
                var sortByPropertyParameter = parameter as SortByPropertyParameter;
                if (sortByPropertyParameter == null)
                {
                    return;                    
                }

                // Clearing first leaves a single sort key, the clicked column. Parameters of any
                // other type are ignored.
                listView.Items.SortDescriptions.Clear();
                listView.Items.SortDescriptions.Add(new SortDescription(sortByPropertyParameter.PropertyName, sortByPropertyParameter.SortDirection));
            }

            public bool CanExecute(object parameter)
            {
                // Always allows execution, so the fallback never blocks a sort.
                return true;
            }
        }
    }
}
