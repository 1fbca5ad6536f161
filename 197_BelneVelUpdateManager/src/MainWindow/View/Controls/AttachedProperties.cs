/*
 * Adds a bool attached property, IsVisible, that defaults to false and is set on list items. The
 * instance property and the static GetIsVisible/SetIsVisible pair read and write the same
 * registered property. When the value changes on a ListViewItem, that item starts listening to its
 * own DataContextChanged event. When its data context later becomes the disconnected placeholder,
 * the flag is set back to false.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.MainWindow.View.Controls
{
    [ExcludeFromCodeCoverage]
    public class AttachedProperties : DependencyObject
    {
        [UsedImplicitly]
        public bool IsVisible
        {
            get { return (bool) GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        [UsedImplicitly]
        public static bool GetIsVisible(DependencyObject d)
        {
            return (bool) d.GetValue(IsVisibleProperty);
        }

        [UsedImplicitly]
        public static void SetIsVisible(DependencyObject d, bool value)
        {
            d.SetValue(IsVisibleProperty, value);
        }

        /// <summary>
        /// Registered as attached, so it can be set on any DependencyObject, and items that never
        /// set it read false. OnIsVisibleChanged runs when the effective value changes.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.RegisterAttached("IsVisible",
                typeof(bool), typeof(AttachedProperties), new PropertyMetadata(false, OnIsVisibleChanged));

        private static void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var listViewItem = sender as ListViewItem;

            // WPF puts DisconnectedSource into the data context of a container that has been
            // detached from its item. Such an item no longer shows real data, so its flag is
            // cleared.
            if (listViewItem != null && ( e.NewValue == BindingOperations.DisconnectedSource ))
            {
                listViewItem.SetValue(IsVisibleProperty, false);
            }
        }

        private static void OnIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var listViewItem = d as ListViewItem;

            if (listViewItem == null)
            {
                return;
            }

            // The data-context handler is attached only once the flag has been changed on a
            // ListViewItem. Other object types are ignored.
            listViewItem.DataContextChanged += OnDataContextChanged;
        }
    }
}
